/*
 * Drives the main window through its public setters and named controls, checks the commands that
 * reach the simulation side, and checks the serial overflow mark. Controls are found by name with
 * Helpers.Find, and effects that land later are polled with Helpers.WaitUntil.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace DBS_Model_Interface.Tests
{
    public class DbsSimInterfaceTests
    {
        [Fact]
        public void BoxesTakeTextSetFromAnotherThread()
        {
            DbsSimInterface window = new DbsSimInterface();
            window.Show();
            try
            {
                // The setters run on a thread other than the window's. Join only proves they were
                // called, not that the boxes show the text yet.
                Thread readThread = new Thread(() =>
                {
                    window.setSampleRateBox("200");
                    window.setAmplitudeBox("2.5");
                    window.setFrequencyBox("100");
                    window.setPulseBox("40");
                });
                readThread.Start();
                readThread.Join();

                // The pulse box is set last, so waiting for it covers the other three, provided
                // the updates land in call order. The other three are then checked at once.
                Assert.True(Helpers.WaitUntil(() => Helpers.Find<TextBox>(window, "textBoxPulse").Text == "40"));
                Assert.Equal("200", Helpers.Find<TextBox>(window, "textBoxSampleRate").Text);
                Assert.Equal("2.5", Helpers.Find<TextBox>(window, "textBoxAmplitude").Text);
                Assert.Equal("100", Helpers.Find<TextBox>(window, "textBoxFrequency").Text);
            }
            finally
            {
                window.Close();
            }
        }

        [Fact]
        public void AppliedValuesAndSignalReachTheModelAsSerialCtlConvertsThem()
        {
            SimulationSide.ClearCommands();
            DbsSimInterface window = new DbsSimInterface();
            window.Show();
            try
            {
                Helpers.Find<Button>(window, "buttonStart").PerformClick();
                Helpers.Find<TextBox>(window, "textBoxAmplitude").Text = "2,5x";
                Helpers.Find<TextBox>(window, "textBoxFrequency").Text = "100";
                Helpers.Find<TextBox>(window, "textBoxPulse").Text = "10";
                Helpers.Find<Button>(window, "buttonApply").PerformClick();
                Helpers.Find<RadioButton>(window, "radioButtonBandPass").PerformClick();

                // The codes follow the stub's protocol: 1 start, 6 period, 5 duty and 12
                // band-pass. No code 4 appears, so the amplitude text "2,5x" sends no amplitude. A
                // frequency of 100 Hz gives a period of 0.01 s, which is 500 steps of 2e-5 s.
                // Values are rounded to 9 places because they are converted doubles.
                Assert.Equal(new[] { Tuple.Create((ushort)1, 0.0), Tuple.Create((ushort)6, 500.0), Tuple.Create((ushort)5, 1.0),
                                     Tuple.Create((ushort)12, 0.0) },
                             SimulationSide.Commands().Select(command => Tuple.Create(command.Item1, Math.Round(command.Item2, 9))));
            }
            finally
            {
                window.Close();
            }
            // Closing the window must end with STOP_SIM (code 2).
            Assert.Equal(2, SimulationSide.Commands().Last().Item1);
        }

        [Fact]
        public void OverflowShowsAndANewRunStartsWithoutIt()
        {
            SimulationSide.ClearCommands();
            DbsSimInterface window = new DbsSimInterface();
            window.Show();
            try
            {
                CheckBox serialOverflow = Helpers.Find<CheckBox>(window, "checkBoxSerialOverflow");
                Helpers.Find<Button>(window, "buttonStart").PerformClick();
                Assert.True(Helpers.WaitUntil(() =>
                {
                    // Each poll writes another full block of 1024 zero samples until the window
                    // marks the serial overflow.
                    SimulationSide.WriteSamples(new double[1024]);
                    return serialOverflow.Checked;
                }));

                // Stopping and then starting begins a new run, which must clear the overflow mark.
                Helpers.Find<Button>(window, "buttonStop").PerformClick();
                Helpers.Find<Button>(window, "buttonStart").PerformClick();
                Assert.True(Helpers.WaitUntil(() => !serialOverflow.Checked));
            }
            finally
            {
                window.Close();
            }
        }
    }
}
