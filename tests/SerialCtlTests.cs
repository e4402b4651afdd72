/*
 * Drives SerialCtl over a pseudo-terminal pair made by socat, with the test acting as the EMU on
 * the far end. SerialLine opens the EMU end twice: once to read the 16-bit words the program
 * writes, and once to send two-byte opcode/value commands. The first test checks which queued
 * serial samples go out, and that connect and disconnect hold up under repeated use and live
 * traffic. The second checks that EMU commands reach the window's text boxes, the shared-memory
 * command queue and the recording file only as auto stimulation allows.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace DBS_Model_Interface.Tests
{
    /// <summary>
    /// A socat pty pair: SerialCtl opens one end, the test plays the EMU on the other.
    /// </summary>
    sealed class SerialLine : IDisposable
    {
        private readonly Process socat;
        internal readonly string ProgramEnd;
        private readonly FileStream fromProgram;
        private readonly FileStream toProgram;

        internal SerialLine()
        {
            string folder = Helpers.NewFolder();
            ProgramEnd = Path.Combine(folder, "program");
            string emuEnd = Path.Combine(folder, "emu");
            // The link options give both pty ends fixed paths in a fresh folder, and the wait
            // below covers the time socat takes to create them.
            socat = Process.Start("socat", "pty,raw,echo=0,link=" + ProgramEnd + " pty,raw,echo=0,link=" + emuEnd);
            Assert.True(Helpers.WaitUntil(() => File.Exists(ProgramEnd) && File.Exists(emuEnd)));
            // A buffer size of 1 keeps the FileStream from holding bytes back, so reads and writes
            // reach the pty at once.
            fromProgram = new FileStream(emuEnd, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            toProgram = new FileStream(emuEnd, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
        }

        internal ushort[] Read(int count)
        {
            byte[] bytes = new byte[2 * count];
            // A pty read can return fewer bytes than asked, so the loop runs until all 2 * count
            // bytes arrive. It runs on a task so that the five-second wait can fail the test
            // instead of blocking it.
            Task<int> reading = Task.Run(() =>
            {
                int have = 0;
                while (have < bytes.Length)
                    have += fromProgram.Read(bytes, have, bytes.Length - have);
                return have;
            });
            Assert.True(reading.Wait(5000));
            // Each pair of bytes becomes one word in the machine's byte order.
            return Enumerable.Range(0, count).Select(i => BitConverter.ToUInt16(bytes, 2 * i)).ToArray();
        }

        /// Takes in whatever the program sends from now on, as a listening EMU does.
        internal void Drain()
        {
            // Keeps consuming on a background thread until the stream ends or throws, discarding
            // everything read.
            new Thread(() => { try { while (fromProgram.Read(new byte[4096], 0, 4096) > 0) ; } catch (IOException) { } }) { IsBackground = true }.Start();
        }

        internal void Send(byte opcode, byte value)
        {
            toProgram.Write(new byte[] { opcode, value }, 0, 2);
            toProgram.Flush();
        }

        public void Dispose()
        {
            socat.Kill();
        }
    }

    public class SerialCtlTests
    {
        [Fact]
        public void SendsTheLastSampleOfEachBlockAsTwoBytes()
        {
            using (SerialLine line = new SerialLine())
            using (DbsSimInterface window = new DbsSimInterface())
            {
                SampleBuffers buffers = new SampleBuffers();
                SerialCtl serialCtl = new SerialCtl(buffers, new RecordCtl(buffers), new ModelCtl(buffers), window);
                // At 1000 Hz against the model's 10 kHz, one word goes out per block of 10
                // samples. The 25 queued samples therefore yield two words, from indexes 9 and 19,
                // and leave 5 behind.
                serialCtl.setSampleRate(1000);
                for (int i = 0; i < 25; i++)
                    buffers.addSerialOutputSample(i / 100.0);

                Assert.True(serialCtl.connectPort(line.ProgramEnd));
                // Values are shifted by 0.6 and scaled by 0xFFFF / 1.2, so 0.09 becomes about
                // 37682.
                Assert.Equal(new[] { (ushort)((0.09f + 0.6) * 0xFFFF / 1.2), (ushort)((0.19f + 0.6) * 0xFFFF / 1.2) }, line.Read(2));
                Assert.True(Helpers.WaitUntil(() => buffers.getSerialSampleNum() == 5));
                Assert.True(serialCtl.disconnectPort());
                Assert.False(serialCtl.disconnectPort());
                // Closing races with the read thread's polling of the port.
                for (int i = 0; i < 20; i++)
                {
                    Assert.True(serialCtl.connectPort(line.ProgramEnd));
                    Assert.True(serialCtl.disconnectPort());
                }

                // Disconnecting while samples flow at the model's 10 kHz and the EMU sends
                // sample-rate commands.
                line.Drain();
                bool flowing = true;
                Thread model = new Thread(() =>
                {
                    // Ten samples per millisecond roughly matches the model's 10 kHz rate.
                    while (Volatile.Read(ref flowing))
                    {
                        for (int i = 0; i < 10; i++)
                            buffers.addSerialOutputSample(0);
                        Thread.Sleep(1);
                    }
                });
                model.Start();
                for (int i = 0; i < 20; i++)
                {
                    Assert.True(serialCtl.connectPort(line.ProgramEnd));
                    for (int j = 0; j < 20; j++)
                        line.Send(2, 100);
                    // Disconnecting on its own thread lets Join's five-second limit fail the test
                    // if the call hangs.
                    Thread disconnecting = new Thread(() => serialCtl.disconnectPort());
                    disconnecting.Start();
                    Assert.True(disconnecting.Join(5000));
                }
                flowing = false;
                model.Join();
            }
        }

        [Fact]
        public void EmuCommandsApplyAndStimulationOnlyWithAutoStimulation()
        {
            using (SerialLine line = new SerialLine())
            using (DbsSimInterface window = new DbsSimInterface())
            {
                window.Show();
                string folder = Helpers.NewFolder();
                SampleBuffers buffers = new SampleBuffers();
                RecordCtl recordCtl = new RecordCtl(buffers);
                ModelCtl modelCtl = new ModelCtl(buffers);
                SerialCtl serialCtl = new SerialCtl(buffers, recordCtl, modelCtl, window);
                SimulationSide.ClearCommands();
                modelCtl.startSimulationModel();
                recordCtl.setRecordFolder(folder);
                recordCtl.startRecordingData();
                Assert.True(serialCtl.connectPort(line.ProgramEnd));

                // Without auto stimulation, the amplitude command leaves the amplitude box empty.
                // The opcode 2 command still sets the sample rate, with 100 shown as 1000.
                line.Send(3, 25);
                line.Send(2, 100);
                Assert.True(Helpers.WaitUntil(() => Helpers.Find<TextBox>(window, "textBoxSampleRate").Text == "1000"));
                // Only one command is in the shared-memory queue at this point.
                Assert.Single(SimulationSide.Commands());
                Assert.Equal("", Helpers.Find<TextBox>(window, "textBoxAmplitude").Text);
                for (int i = 0; i < 10; i++)
                    buffers.addSerialOutputSample(0);
                // Ten zero samples at 1000 Hz make one word: (0 + 0.6) * 0xFFFF / 1.2 is 32767.5,
                // cut to 32767.
                Assert.Equal(new ushort[] { 32767 }, line.Read(1));

                serialCtl.enableAutoStim();
                line.Send(3, 25);
                line.Send(4, 100);
                line.Send(5, 10);
                Assert.True(Helpers.WaitUntil(() => Helpers.Find<TextBox>(window, "textBoxPulse").Text == "10"));
                Assert.Equal("2.5", Helpers.Find<TextBox>(window, "textBoxAmplitude").Text);
                Assert.Equal("100", Helpers.Find<TextBox>(window, "textBoxFrequency").Text);
                // The list still starts with code 1 and no argument, followed by three commands
                // queued under auto stimulation. Arguments are rounded to nine places to absorb
                // floating-point error.
                Assert.Equal(new[] { Tuple.Create((ushort)1, 0.0), Tuple.Create((ushort)4, 2.5), Tuple.Create((ushort)6, 500.0), Tuple.Create((ushort)5, 1.0) },
                             SimulationSide.Commands().Select(command => Tuple.Create(command.Item1, Math.Round(command.Item2, 9))));

                for (int i = 0; i < 10; i++)
                    buffers.addRecordOutputSample(0);
                // Waiting for the record buffer to empty ensures the recorder has taken the ten
                // samples before recording stops.
                Assert.True(Helpers.WaitUntil(() => buffers.getRecordSampleNum() == 0));
                recordCtl.stopRecordingData();
                // The last line ends with values matching the amplitude, frequency and sample rate
                // set above, followed by the zero sample.
                Assert.EndsWith(";2.50;100.0;20.0;1000.0;0.000000", File.ReadAllLines(Directory.GetFiles(folder, "cl_dbs_*.txt")[0]).Last());

                Assert.True(serialCtl.disconnectPort());
                // After disconnecting, an EMU sample-rate command must have no effect. The sleep
                // and DoEvents give any stray update time to reach the box.
                line.Send(2, 20);
                Thread.Sleep(500);
                Application.DoEvents();
                Assert.Equal("1000", Helpers.Find<TextBox>(window, "textBoxSampleRate").Text);
                modelCtl.stopSimulationModel();
                window.Close();
            }
        }
    }
}
