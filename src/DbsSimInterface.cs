using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DBS_Model_Interface
{
    /// <summary>
    /// Main window: drives the simulation, shows its output and joins the controllers.
    /// </summary>
    public partial class DbsSimInterface : Form
    {
        /// Number of model samples shown in the plot, half a second of output.
        private const int PLOT_SAMPLES = 5000;
        /// Buffers of the model output, shared by all controllers.
        private SampleBuffers sampleBuffers;
        /// Controller of the simulation program.
        private ModelCtl modelCtl;
        /// Controller of the recording.
        private RecordCtl recordCtl;
        /// Controller of the serial link to the EMU.
        private SerialCtl serialCtl;
        /// Samples currently shown in the plot.
        private Queue<double> plotSamples;

        public DbsSimInterface()
        {
            InitializeComponent();
            sampleBuffers = new SampleBuffers();
            modelCtl = new ModelCtl(sampleBuffers);
            recordCtl = new RecordCtl(sampleBuffers);
            serialCtl = new SerialCtl(sampleBuffers, recordCtl, modelCtl, this);
            plotSamples = new Queue<double>();
        }

        //----------------------------------------------------------------------------------------------
        // Values returned by the EMU
        //----------------------------------------------------------------------------------------------
        public void setSampleRateBox(string text)
        {
            setBoxText(textBoxSampleRate, text);
        }

        public void setAmplitudeBox(string text)
        {
            setBoxText(textBoxAmplitude, text);
        }

        public void setFrequencyBox(string text)
        {
            setBoxText(textBoxFrequency, text);
        }

        public void setPulseBox(string text)
        {
            setBoxText(textBoxPulse, text);
        }

        /// <summary>
        /// SerialCtl calls the box setters from its read thread while it holds its command mutex, so
        /// the text is handed to the window's thread without waiting for it; disconnectPort waits
        /// for that mutex on the window's thread.
        /// </summary>
        private void setBoxText(TextBox textBox, string text)
        {
            if (textBox.InvokeRequired)
                textBox.BeginInvoke(new Action(() => textBox.Text = text));
            else
                textBox.Text = text;
        }

        //----------------------------------------------------------------------------------------------
        // Simulation
        //----------------------------------------------------------------------------------------------
        private void buttonStart_Click(object sender, EventArgs e)
        {
            // Stop is disabled only while the simulation is stopped, so this start is a new run, which
            // begins without the samples and overflow flags of the previous one.
            if (!buttonStop.Enabled)
            {
                sampleBuffers.clearGuiBuffer();
                sampleBuffers.clearSerialOutputBuffer();
                sampleBuffers.clearRecordOutputBuffer();
            }
            try
            {
                modelCtl.startSimulationModel();
            }
            catch (Exception ex)
            {
                MessageBox.Show("The simulation could not be started: " + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            buttonStart.Enabled = false;
            buttonPause.Enabled = true;
            buttonStop.Enabled = true;
            // The signal commands need the shared handles that the first start opens.
            groupBoxSignal.Enabled = true;
        }

        private void buttonPause_Click(object sender, EventArgs e)
        {
            modelCtl.pauseSimulationModel();
            buttonStart.Enabled = true;
            buttonPause.Enabled = false;
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            modelCtl.stopSimulationModel();
            buttonStart.Enabled = true;
            buttonPause.Enabled = false;
            buttonStop.Enabled = false;
        }

        private void radioButtonOriginal_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonOriginal.Checked)
                modelCtl.setOriginalSignal();
        }

        private void radioButtonLowPass_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonLowPass.Checked)
                modelCtl.setLpFilterSignal();
        }

        private void radioButtonBandPass_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonBandPass.Checked)
                modelCtl.setBpFilterSignal();
        }

        /// <summary>
        /// Applies every box that holds a number, with the units and conversions that SerialCtl
        /// uses for the same EMU commands.
        /// </summary>
        private void buttonApply_Click(object sender, EventArgs e)
        {
            double value;
            if (double.TryParse(textBoxAmplitude.Text, out value))
            {
                modelCtl.setStimAmp(value);
                recordCtl.setStimAmp(value);
            }
            if (double.TryParse(textBoxFrequency.Text, out value))
            {
                // The model takes the period in steps of 2e-5 s.
                modelCtl.setStimPeriod(1.0 / value / 2e-5);
                recordCtl.setStimFrequency(value);
            }
            if (double.TryParse(textBoxPulse.Text, out value))
            {
                // The pulse width is floored at 20 us, and the model takes it in steps of 2e-5 s.
                double pulseWidth = Math.Max(value / 1e6, 20e-6);
                recordCtl.setStimPulse(pulseWidth * 1e6);
                modelCtl.setStimDuty(pulseWidth / 2e-5);
            }
            if (double.TryParse(textBoxHParam.Text, out value))
            {
                modelCtl.setHParam(value);
                recordCtl.setHParam(value);
            }
            if (double.TryParse(textBoxTransferFunc.Text, out value))
                modelCtl.setTransferFuncParam(value);
            if (double.TryParse(textBoxNoiseLevel.Text, out value))
                modelCtl.setNoiseLevel(value);
        }

        //----------------------------------------------------------------------------------------------
        // Output display
        //----------------------------------------------------------------------------------------------
        private void timerPlot_Tick(object sender, EventArgs e)
        {
            int sampleNum = sampleBuffers.getGuiSampleNum();
            for (int i = 0; i < sampleNum; i++)
            {
                plotSamples.Enqueue(sampleBuffers.getGuiSample());
                if (plotSamples.Count > PLOT_SAMPLES)
                    plotSamples.Dequeue();
            }
            checkBoxGuiOverflow.Checked = sampleBuffers.isGuiOverflow();
            checkBoxSerialOverflow.Checked = sampleBuffers.isSerialOutputOverflow();
            checkBoxRecordOverflow.Checked = sampleBuffers.isRecordOutputOverflow();
            if (sampleNum > 0)
                panelOutput.Invalidate();
        }

        /// <summary>
        /// Draws the samples over the range that SerialCtl sends, -0.6 at the bottom to 0.6 at the top.
        /// </summary>
        private void panelOutput_Paint(object sender, PaintEventArgs e)
        {
            if (plotSamples.Count < 2)
                return;
            PointF[] points = new PointF[plotSamples.Count];
            int i = 0;
            foreach (double sample in plotSamples)
            {
                points[i] = new PointF(i * (panelOutput.ClientSize.Width - 1f) / (PLOT_SAMPLES - 1),
                                       (float)((0.6 - sample) / 1.2 * (panelOutput.ClientSize.Height - 1)));
                i++;
            }
            e.Graphics.DrawLines(Pens.Blue, points);
        }

        //----------------------------------------------------------------------------------------------
        // Recording
        //----------------------------------------------------------------------------------------------
        private void buttonSelectFolder_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                textBoxRecordFolder.Text = folderBrowserDialog1.SelectedPath;
                recordCtl.setRecordFolder(folderBrowserDialog1.SelectedPath);
            }
        }

        private void buttonStartRecording_Click(object sender, EventArgs e)
        {
            int recordRate;
            if (int.TryParse(textBoxRecordRate.Text, out recordRate))
                recordCtl.setRecordRate(recordRate);
            recordCtl.startRecordingData();
        }

        private void buttonStopRecording_Click(object sender, EventArgs e)
        {
            recordCtl.stopRecordingData();
        }

        //----------------------------------------------------------------------------------------------
        // Serial link to the EMU
        //----------------------------------------------------------------------------------------------
        private void buttonConnect_Click(object sender, EventArgs e)
        {
            if (!serialCtl.connectPort(textBoxPort.Text))
                MessageBox.Show("Could not connect to port " + textBoxPort.Text + ".", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void buttonDisconnect_Click(object sender, EventArgs e)
        {
            serialCtl.disconnectPort();
        }

        /// <summary>
        /// The same calls as SerialCtl's sample-rate command.
        /// </summary>
        private void buttonSetSampleRate_Click(object sender, EventArgs e)
        {
            int sampleRate;
            if (int.TryParse(textBoxSampleRate.Text, out sampleRate))
            {
                serialCtl.setSampleRate(sampleRate);
                recordCtl.setSampleRate(sampleRate);
            }
        }

        private void checkBoxAutoStim_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxAutoStim.Checked)
                serialCtl.enableAutoStim();
            else
                serialCtl.disableAutoStim();
        }

        private void DbsSimInterface_FormClosed(object sender, FormClosedEventArgs e)
        {
            timerPlot.Stop();
            serialCtl.Dispose();
            recordCtl.Dispose();
            modelCtl.Dispose();
        }
    }
}
