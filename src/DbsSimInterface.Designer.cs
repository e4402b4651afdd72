namespace DBS_Model_Interface
{
    partial class DbsSimInterface
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBoxSimulation = new System.Windows.Forms.GroupBox();
            this.buttonStart = new System.Windows.Forms.Button();
            this.buttonPause = new System.Windows.Forms.Button();
            this.buttonStop = new System.Windows.Forms.Button();
            this.groupBoxSignal = new System.Windows.Forms.GroupBox();
            this.radioButtonOriginal = new System.Windows.Forms.RadioButton();
            this.radioButtonLowPass = new System.Windows.Forms.RadioButton();
            this.radioButtonBandPass = new System.Windows.Forms.RadioButton();
            this.groupBoxParameters = new System.Windows.Forms.GroupBox();
            this.labelAmplitude = new System.Windows.Forms.Label();
            this.textBoxAmplitude = new System.Windows.Forms.TextBox();
            this.labelFrequency = new System.Windows.Forms.Label();
            this.textBoxFrequency = new System.Windows.Forms.TextBox();
            this.labelPulse = new System.Windows.Forms.Label();
            this.textBoxPulse = new System.Windows.Forms.TextBox();
            this.labelHParam = new System.Windows.Forms.Label();
            this.textBoxHParam = new System.Windows.Forms.TextBox();
            this.labelTransferFunc = new System.Windows.Forms.Label();
            this.textBoxTransferFunc = new System.Windows.Forms.TextBox();
            this.labelNoiseLevel = new System.Windows.Forms.Label();
            this.textBoxNoiseLevel = new System.Windows.Forms.TextBox();
            this.buttonApply = new System.Windows.Forms.Button();
            this.groupBoxRecording = new System.Windows.Forms.GroupBox();
            this.textBoxRecordFolder = new System.Windows.Forms.TextBox();
            this.buttonSelectFolder = new System.Windows.Forms.Button();
            this.labelRecordRate = new System.Windows.Forms.Label();
            this.textBoxRecordRate = new System.Windows.Forms.TextBox();
            this.buttonStartRecording = new System.Windows.Forms.Button();
            this.buttonStopRecording = new System.Windows.Forms.Button();
            this.groupBoxSerial = new System.Windows.Forms.GroupBox();
            this.labelPort = new System.Windows.Forms.Label();
            this.textBoxPort = new System.Windows.Forms.TextBox();
            this.buttonConnect = new System.Windows.Forms.Button();
            this.buttonDisconnect = new System.Windows.Forms.Button();
            this.labelSampleRate = new System.Windows.Forms.Label();
            this.textBoxSampleRate = new System.Windows.Forms.TextBox();
            this.buttonSetSampleRate = new System.Windows.Forms.Button();
            this.checkBoxAutoStim = new System.Windows.Forms.CheckBox();
            this.panelOutput = new System.Windows.Forms.Panel();
            this.checkBoxGuiOverflow = new System.Windows.Forms.CheckBox();
            this.checkBoxSerialOverflow = new System.Windows.Forms.CheckBox();
            this.checkBoxRecordOverflow = new System.Windows.Forms.CheckBox();
            this.timerPlot = new System.Windows.Forms.Timer(this.components);
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.groupBoxSimulation.SuspendLayout();
            this.groupBoxSignal.SuspendLayout();
            this.groupBoxParameters.SuspendLayout();
            this.groupBoxRecording.SuspendLayout();
            this.groupBoxSerial.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxSimulation
            // 
            this.groupBoxSimulation.Controls.Add(this.buttonStart);
            this.groupBoxSimulation.Controls.Add(this.buttonPause);
            this.groupBoxSimulation.Controls.Add(this.buttonStop);
            this.groupBoxSimulation.Location = new System.Drawing.Point(12, 12);
            this.groupBoxSimulation.Name = "groupBoxSimulation";
            this.groupBoxSimulation.Size = new System.Drawing.Size(270, 60);
            this.groupBoxSimulation.TabIndex = 0;
            this.groupBoxSimulation.TabStop = false;
            this.groupBoxSimulation.Text = "Simulation";
            // 
            // buttonStart
            // 
            this.buttonStart.Location = new System.Drawing.Point(10, 22);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(80, 27);
            this.buttonStart.TabIndex = 0;
            this.buttonStart.Text = "Start";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // buttonPause
            // 
            this.buttonPause.Enabled = false;
            this.buttonPause.Location = new System.Drawing.Point(95, 22);
            this.buttonPause.Name = "buttonPause";
            this.buttonPause.Size = new System.Drawing.Size(80, 27);
            this.buttonPause.TabIndex = 1;
            this.buttonPause.Text = "Pause";
            this.buttonPause.UseVisualStyleBackColor = true;
            this.buttonPause.Click += new System.EventHandler(this.buttonPause_Click);
            // 
            // buttonStop
            // 
            this.buttonStop.Enabled = false;
            this.buttonStop.Location = new System.Drawing.Point(180, 22);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(80, 27);
            this.buttonStop.TabIndex = 2;
            this.buttonStop.Text = "Stop";
            this.buttonStop.UseVisualStyleBackColor = true;
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // groupBoxSignal
            // 
            this.groupBoxSignal.Controls.Add(this.radioButtonOriginal);
            this.groupBoxSignal.Controls.Add(this.radioButtonLowPass);
            this.groupBoxSignal.Controls.Add(this.radioButtonBandPass);
            this.groupBoxSignal.Enabled = false;
            this.groupBoxSignal.Location = new System.Drawing.Point(12, 78);
            this.groupBoxSignal.Name = "groupBoxSignal";
            this.groupBoxSignal.Size = new System.Drawing.Size(270, 50);
            this.groupBoxSignal.TabIndex = 1;
            this.groupBoxSignal.TabStop = false;
            this.groupBoxSignal.Text = "Output signal";
            // 
            // radioButtonOriginal
            // 
            this.radioButtonOriginal.Checked = true;
            this.radioButtonOriginal.Location = new System.Drawing.Point(10, 20);
            this.radioButtonOriginal.Name = "radioButtonOriginal";
            this.radioButtonOriginal.Size = new System.Drawing.Size(80, 24);
            this.radioButtonOriginal.TabIndex = 0;
            this.radioButtonOriginal.TabStop = true;
            this.radioButtonOriginal.Text = "Original";
            this.radioButtonOriginal.UseVisualStyleBackColor = true;
            this.radioButtonOriginal.CheckedChanged += new System.EventHandler(this.radioButtonOriginal_CheckedChanged);
            // 
            // radioButtonLowPass
            // 
            this.radioButtonLowPass.Location = new System.Drawing.Point(95, 20);
            this.radioButtonLowPass.Name = "radioButtonLowPass";
            this.radioButtonLowPass.Size = new System.Drawing.Size(80, 24);
            this.radioButtonLowPass.TabIndex = 1;
            this.radioButtonLowPass.Text = "Low-pass";
            this.radioButtonLowPass.UseVisualStyleBackColor = true;
            this.radioButtonLowPass.CheckedChanged += new System.EventHandler(this.radioButtonLowPass_CheckedChanged);
            // 
            // radioButtonBandPass
            // 
            this.radioButtonBandPass.Location = new System.Drawing.Point(180, 20);
            this.radioButtonBandPass.Name = "radioButtonBandPass";
            this.radioButtonBandPass.Size = new System.Drawing.Size(85, 24);
            this.radioButtonBandPass.TabIndex = 2;
            this.radioButtonBandPass.Text = "Band-pass";
            this.radioButtonBandPass.UseVisualStyleBackColor = true;
            this.radioButtonBandPass.CheckedChanged += new System.EventHandler(this.radioButtonBandPass_CheckedChanged);
            // 
            // groupBoxParameters
            // 
            this.groupBoxParameters.Controls.Add(this.labelAmplitude);
            this.groupBoxParameters.Controls.Add(this.textBoxAmplitude);
            this.groupBoxParameters.Controls.Add(this.labelFrequency);
            this.groupBoxParameters.Controls.Add(this.textBoxFrequency);
            this.groupBoxParameters.Controls.Add(this.labelPulse);
            this.groupBoxParameters.Controls.Add(this.textBoxPulse);
            this.groupBoxParameters.Controls.Add(this.labelHParam);
            this.groupBoxParameters.Controls.Add(this.textBoxHParam);
            this.groupBoxParameters.Controls.Add(this.labelTransferFunc);
            this.groupBoxParameters.Controls.Add(this.textBoxTransferFunc);
            this.groupBoxParameters.Controls.Add(this.labelNoiseLevel);
            this.groupBoxParameters.Controls.Add(this.textBoxNoiseLevel);
            this.groupBoxParameters.Controls.Add(this.buttonApply);
            this.groupBoxParameters.Location = new System.Drawing.Point(12, 134);
            this.groupBoxParameters.Name = "groupBoxParameters";
            this.groupBoxParameters.Size = new System.Drawing.Size(270, 235);
            this.groupBoxParameters.TabIndex = 2;
            this.groupBoxParameters.TabStop = false;
            this.groupBoxParameters.Text = "Stimulation and model";
            // 
            // labelAmplitude
            // 
            this.labelAmplitude.Location = new System.Drawing.Point(10, 25);
            this.labelAmplitude.Name = "labelAmplitude";
            this.labelAmplitude.Size = new System.Drawing.Size(140, 20);
            this.labelAmplitude.TabIndex = 0;
            this.labelAmplitude.Text = "Amplitude";
            // 
            // textBoxAmplitude
            // 
            this.textBoxAmplitude.Location = new System.Drawing.Point(155, 22);
            this.textBoxAmplitude.Name = "textBoxAmplitude";
            this.textBoxAmplitude.Size = new System.Drawing.Size(100, 20);
            this.textBoxAmplitude.TabIndex = 1;
            // 
            // labelFrequency
            // 
            this.labelFrequency.Location = new System.Drawing.Point(10, 55);
            this.labelFrequency.Name = "labelFrequency";
            this.labelFrequency.Size = new System.Drawing.Size(140, 20);
            this.labelFrequency.TabIndex = 2;
            this.labelFrequency.Text = "Frequency (Hz)";
            // 
            // textBoxFrequency
            // 
            this.textBoxFrequency.Location = new System.Drawing.Point(155, 52);
            this.textBoxFrequency.Name = "textBoxFrequency";
            this.textBoxFrequency.Size = new System.Drawing.Size(100, 20);
            this.textBoxFrequency.TabIndex = 3;
            // 
            // labelPulse
            // 
            this.labelPulse.Location = new System.Drawing.Point(10, 85);
            this.labelPulse.Name = "labelPulse";
            this.labelPulse.Size = new System.Drawing.Size(140, 20);
            this.labelPulse.TabIndex = 4;
            this.labelPulse.Text = "Pulse width (us)";
            // 
            // textBoxPulse
            // 
            this.textBoxPulse.Location = new System.Drawing.Point(155, 82);
            this.textBoxPulse.Name = "textBoxPulse";
            this.textBoxPulse.Size = new System.Drawing.Size(100, 20);
            this.textBoxPulse.TabIndex = 5;
            // 
            // labelHParam
            // 
            this.labelHParam.Location = new System.Drawing.Point(10, 115);
            this.labelHParam.Name = "labelHParam";
            this.labelHParam.Size = new System.Drawing.Size(140, 20);
            this.labelHParam.TabIndex = 6;
            this.labelHParam.Text = "H parameter";
            // 
            // textBoxHParam
            // 
            this.textBoxHParam.Location = new System.Drawing.Point(155, 112);
            this.textBoxHParam.Name = "textBoxHParam";
            this.textBoxHParam.Size = new System.Drawing.Size(100, 20);
            this.textBoxHParam.TabIndex = 7;
            // 
            // labelTransferFunc
            // 
            this.labelTransferFunc.Location = new System.Drawing.Point(10, 145);
            this.labelTransferFunc.Name = "labelTransferFunc";
            this.labelTransferFunc.Size = new System.Drawing.Size(140, 20);
            this.labelTransferFunc.TabIndex = 8;
            this.labelTransferFunc.Text = "Transfer function param.";
            // 
            // textBoxTransferFunc
            // 
            this.textBoxTransferFunc.Location = new System.Drawing.Point(155, 142);
            this.textBoxTransferFunc.Name = "textBoxTransferFunc";
            this.textBoxTransferFunc.Size = new System.Drawing.Size(100, 20);
            this.textBoxTransferFunc.TabIndex = 9;
            // 
            // labelNoiseLevel
            // 
            this.labelNoiseLevel.Location = new System.Drawing.Point(10, 175);
            this.labelNoiseLevel.Name = "labelNoiseLevel";
            this.labelNoiseLevel.Size = new System.Drawing.Size(140, 20);
            this.labelNoiseLevel.TabIndex = 10;
            this.labelNoiseLevel.Text = "Noise level";
            // 
            // textBoxNoiseLevel
            // 
            this.textBoxNoiseLevel.Location = new System.Drawing.Point(155, 172);
            this.textBoxNoiseLevel.Name = "textBoxNoiseLevel";
            this.textBoxNoiseLevel.Size = new System.Drawing.Size(100, 20);
            this.textBoxNoiseLevel.TabIndex = 11;
            // 
            // buttonApply
            // 
            this.buttonApply.Location = new System.Drawing.Point(155, 200);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(100, 27);
            this.buttonApply.TabIndex = 12;
            this.buttonApply.Text = "Apply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // groupBoxRecording
            // 
            this.groupBoxRecording.Controls.Add(this.textBoxRecordFolder);
            this.groupBoxRecording.Controls.Add(this.buttonSelectFolder);
            this.groupBoxRecording.Controls.Add(this.labelRecordRate);
            this.groupBoxRecording.Controls.Add(this.textBoxRecordRate);
            this.groupBoxRecording.Controls.Add(this.buttonStartRecording);
            this.groupBoxRecording.Controls.Add(this.buttonStopRecording);
            this.groupBoxRecording.Location = new System.Drawing.Point(12, 375);
            this.groupBoxRecording.Name = "groupBoxRecording";
            this.groupBoxRecording.Size = new System.Drawing.Size(270, 120);
            this.groupBoxRecording.TabIndex = 3;
            this.groupBoxRecording.TabStop = false;
            this.groupBoxRecording.Text = "Recording";
            // 
            // textBoxRecordFolder
            // 
            this.textBoxRecordFolder.Location = new System.Drawing.Point(10, 22);
            this.textBoxRecordFolder.Name = "textBoxRecordFolder";
            this.textBoxRecordFolder.ReadOnly = true;
            this.textBoxRecordFolder.Size = new System.Drawing.Size(155, 20);
            this.textBoxRecordFolder.TabIndex = 0;
            // 
            // buttonSelectFolder
            // 
            this.buttonSelectFolder.Location = new System.Drawing.Point(170, 19);
            this.buttonSelectFolder.Name = "buttonSelectFolder";
            this.buttonSelectFolder.Size = new System.Drawing.Size(90, 27);
            this.buttonSelectFolder.TabIndex = 1;
            this.buttonSelectFolder.Text = "Folder...";
            this.buttonSelectFolder.UseVisualStyleBackColor = true;
            this.buttonSelectFolder.Click += new System.EventHandler(this.buttonSelectFolder_Click);
            // 
            // labelRecordRate
            // 
            this.labelRecordRate.Location = new System.Drawing.Point(10, 55);
            this.labelRecordRate.Name = "labelRecordRate";
            this.labelRecordRate.Size = new System.Drawing.Size(140, 20);
            this.labelRecordRate.TabIndex = 2;
            this.labelRecordRate.Text = "Record rate (Hz)";
            // 
            // textBoxRecordRate
            // 
            this.textBoxRecordRate.Location = new System.Drawing.Point(155, 52);
            this.textBoxRecordRate.Name = "textBoxRecordRate";
            this.textBoxRecordRate.Size = new System.Drawing.Size(100, 20);
            this.textBoxRecordRate.TabIndex = 3;
            this.textBoxRecordRate.Text = "1000";
            // 
            // buttonStartRecording
            // 
            this.buttonStartRecording.Location = new System.Drawing.Point(10, 82);
            this.buttonStartRecording.Name = "buttonStartRecording";
            this.buttonStartRecording.Size = new System.Drawing.Size(120, 27);
            this.buttonStartRecording.TabIndex = 4;
            this.buttonStartRecording.Text = "Start recording";
            this.buttonStartRecording.UseVisualStyleBackColor = true;
            this.buttonStartRecording.Click += new System.EventHandler(this.buttonStartRecording_Click);
            // 
            // buttonStopRecording
            // 
            this.buttonStopRecording.Location = new System.Drawing.Point(140, 82);
            this.buttonStopRecording.Name = "buttonStopRecording";
            this.buttonStopRecording.Size = new System.Drawing.Size(120, 27);
            this.buttonStopRecording.TabIndex = 5;
            this.buttonStopRecording.Text = "Stop recording";
            this.buttonStopRecording.UseVisualStyleBackColor = true;
            this.buttonStopRecording.Click += new System.EventHandler(this.buttonStopRecording_Click);
            // 
            // groupBoxSerial
            // 
            this.groupBoxSerial.Controls.Add(this.labelPort);
            this.groupBoxSerial.Controls.Add(this.textBoxPort);
            this.groupBoxSerial.Controls.Add(this.buttonConnect);
            this.groupBoxSerial.Controls.Add(this.buttonDisconnect);
            this.groupBoxSerial.Controls.Add(this.labelSampleRate);
            this.groupBoxSerial.Controls.Add(this.textBoxSampleRate);
            this.groupBoxSerial.Controls.Add(this.buttonSetSampleRate);
            this.groupBoxSerial.Controls.Add(this.checkBoxAutoStim);
            this.groupBoxSerial.Location = new System.Drawing.Point(12, 501);
            this.groupBoxSerial.Name = "groupBoxSerial";
            this.groupBoxSerial.Size = new System.Drawing.Size(270, 145);
            this.groupBoxSerial.TabIndex = 4;
            this.groupBoxSerial.TabStop = false;
            this.groupBoxSerial.Text = "EMU serial link";
            // 
            // labelPort
            // 
            this.labelPort.Location = new System.Drawing.Point(10, 25);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(60, 20);
            this.labelPort.TabIndex = 0;
            this.labelPort.Text = "Port";
            // 
            // textBoxPort
            // 
            this.textBoxPort.Location = new System.Drawing.Point(75, 22);
            this.textBoxPort.Name = "textBoxPort";
            this.textBoxPort.Size = new System.Drawing.Size(185, 20);
            this.textBoxPort.TabIndex = 1;
            this.textBoxPort.Text = "COM12";
            // 
            // buttonConnect
            // 
            this.buttonConnect.Location = new System.Drawing.Point(10, 50);
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.Size = new System.Drawing.Size(120, 27);
            this.buttonConnect.TabIndex = 2;
            this.buttonConnect.Text = "Connect";
            this.buttonConnect.UseVisualStyleBackColor = true;
            this.buttonConnect.Click += new System.EventHandler(this.buttonConnect_Click);
            // 
            // buttonDisconnect
            // 
            this.buttonDisconnect.Location = new System.Drawing.Point(140, 50);
            this.buttonDisconnect.Name = "buttonDisconnect";
            this.buttonDisconnect.Size = new System.Drawing.Size(120, 27);
            this.buttonDisconnect.TabIndex = 3;
            this.buttonDisconnect.Text = "Disconnect";
            this.buttonDisconnect.UseVisualStyleBackColor = true;
            this.buttonDisconnect.Click += new System.EventHandler(this.buttonDisconnect_Click);
            // 
            // labelSampleRate
            // 
            this.labelSampleRate.Location = new System.Drawing.Point(10, 88);
            this.labelSampleRate.Name = "labelSampleRate";
            this.labelSampleRate.Size = new System.Drawing.Size(110, 20);
            this.labelSampleRate.TabIndex = 4;
            this.labelSampleRate.Text = "Sample rate (Hz)";
            // 
            // textBoxSampleRate
            // 
            this.textBoxSampleRate.Location = new System.Drawing.Point(125, 85);
            this.textBoxSampleRate.Name = "textBoxSampleRate";
            this.textBoxSampleRate.Size = new System.Drawing.Size(70, 20);
            this.textBoxSampleRate.TabIndex = 5;
            this.textBoxSampleRate.Text = "500";
            // 
            // buttonSetSampleRate
            // 
            this.buttonSetSampleRate.Location = new System.Drawing.Point(200, 82);
            this.buttonSetSampleRate.Name = "buttonSetSampleRate";
            this.buttonSetSampleRate.Size = new System.Drawing.Size(60, 27);
            this.buttonSetSampleRate.TabIndex = 6;
            this.buttonSetSampleRate.Text = "Set";
            this.buttonSetSampleRate.UseVisualStyleBackColor = true;
            this.buttonSetSampleRate.Click += new System.EventHandler(this.buttonSetSampleRate_Click);
            // 
            // checkBoxAutoStim
            // 
            this.checkBoxAutoStim.Location = new System.Drawing.Point(10, 115);
            this.checkBoxAutoStim.Name = "checkBoxAutoStim";
            this.checkBoxAutoStim.Size = new System.Drawing.Size(200, 24);
            this.checkBoxAutoStim.TabIndex = 7;
            this.checkBoxAutoStim.Text = "Auto stimulation";
            this.checkBoxAutoStim.UseVisualStyleBackColor = true;
            this.checkBoxAutoStim.CheckedChanged += new System.EventHandler(this.checkBoxAutoStim_CheckedChanged);
            // 
            // panelOutput
            // 
            this.panelOutput.BackColor = System.Drawing.Color.White;
            this.panelOutput.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelOutput.Location = new System.Drawing.Point(295, 18);
            this.panelOutput.Name = "panelOutput";
            this.panelOutput.Size = new System.Drawing.Size(580, 590);
            this.panelOutput.TabIndex = 5;
            this.panelOutput.Paint += new System.Windows.Forms.PaintEventHandler(this.panelOutput_Paint);
            // 
            // checkBoxGuiOverflow
            // 
            this.checkBoxGuiOverflow.AutoCheck = false;
            this.checkBoxGuiOverflow.Location = new System.Drawing.Point(295, 618);
            this.checkBoxGuiOverflow.Name = "checkBoxGuiOverflow";
            this.checkBoxGuiOverflow.Size = new System.Drawing.Size(170, 24);
            this.checkBoxGuiOverflow.TabIndex = 6;
            this.checkBoxGuiOverflow.Text = "GUI buffer overflow";
            this.checkBoxGuiOverflow.UseVisualStyleBackColor = true;
            // 
            // checkBoxSerialOverflow
            // 
            this.checkBoxSerialOverflow.AutoCheck = false;
            this.checkBoxSerialOverflow.Location = new System.Drawing.Point(475, 618);
            this.checkBoxSerialOverflow.Name = "checkBoxSerialOverflow";
            this.checkBoxSerialOverflow.Size = new System.Drawing.Size(190, 24);
            this.checkBoxSerialOverflow.TabIndex = 7;
            this.checkBoxSerialOverflow.Text = "Serial buffer overflow";
            this.checkBoxSerialOverflow.UseVisualStyleBackColor = true;
            // 
            // checkBoxRecordOverflow
            // 
            this.checkBoxRecordOverflow.AutoCheck = false;
            this.checkBoxRecordOverflow.Location = new System.Drawing.Point(675, 618);
            this.checkBoxRecordOverflow.Name = "checkBoxRecordOverflow";
            this.checkBoxRecordOverflow.Size = new System.Drawing.Size(200, 24);
            this.checkBoxRecordOverflow.TabIndex = 8;
            this.checkBoxRecordOverflow.Text = "Record buffer overflow";
            this.checkBoxRecordOverflow.UseVisualStyleBackColor = true;
            // 
            // timerPlot
            // 
            this.timerPlot.Enabled = true;
            this.timerPlot.Interval = 50;
            this.timerPlot.Tick += new System.EventHandler(this.timerPlot_Tick);
            // 
            // DbsSimInterface
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(890, 655);
            this.Controls.Add(this.groupBoxSimulation);
            this.Controls.Add(this.groupBoxSignal);
            this.Controls.Add(this.groupBoxParameters);
            this.Controls.Add(this.groupBoxRecording);
            this.Controls.Add(this.groupBoxSerial);
            this.Controls.Add(this.panelOutput);
            this.Controls.Add(this.checkBoxGuiOverflow);
            this.Controls.Add(this.checkBoxSerialOverflow);
            this.Controls.Add(this.checkBoxRecordOverflow);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "DbsSimInterface";
            this.Text = "DBS Model Interface";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DbsSimInterface_FormClosed);
            this.groupBoxSimulation.ResumeLayout(false);
            this.groupBoxSignal.ResumeLayout(false);
            this.groupBoxParameters.ResumeLayout(false);
            this.groupBoxParameters.PerformLayout();
            this.groupBoxRecording.ResumeLayout(false);
            this.groupBoxRecording.PerformLayout();
            this.groupBoxSerial.ResumeLayout(false);
            this.groupBoxSerial.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxSimulation;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.Button buttonPause;
        private System.Windows.Forms.Button buttonStop;
        private System.Windows.Forms.GroupBox groupBoxSignal;
        private System.Windows.Forms.RadioButton radioButtonOriginal;
        private System.Windows.Forms.RadioButton radioButtonLowPass;
        private System.Windows.Forms.RadioButton radioButtonBandPass;
        private System.Windows.Forms.GroupBox groupBoxParameters;
        private System.Windows.Forms.Label labelAmplitude;
        private System.Windows.Forms.TextBox textBoxAmplitude;
        private System.Windows.Forms.Label labelFrequency;
        private System.Windows.Forms.TextBox textBoxFrequency;
        private System.Windows.Forms.Label labelPulse;
        private System.Windows.Forms.TextBox textBoxPulse;
        private System.Windows.Forms.Label labelHParam;
        private System.Windows.Forms.TextBox textBoxHParam;
        private System.Windows.Forms.Label labelTransferFunc;
        private System.Windows.Forms.TextBox textBoxTransferFunc;
        private System.Windows.Forms.Label labelNoiseLevel;
        private System.Windows.Forms.TextBox textBoxNoiseLevel;
        private System.Windows.Forms.Button buttonApply;
        private System.Windows.Forms.GroupBox groupBoxRecording;
        private System.Windows.Forms.TextBox textBoxRecordFolder;
        private System.Windows.Forms.Button buttonSelectFolder;
        private System.Windows.Forms.Label labelRecordRate;
        private System.Windows.Forms.TextBox textBoxRecordRate;
        private System.Windows.Forms.Button buttonStartRecording;
        private System.Windows.Forms.Button buttonStopRecording;
        private System.Windows.Forms.GroupBox groupBoxSerial;
        private System.Windows.Forms.Label labelPort;
        private System.Windows.Forms.TextBox textBoxPort;
        private System.Windows.Forms.Button buttonConnect;
        private System.Windows.Forms.Button buttonDisconnect;
        private System.Windows.Forms.Label labelSampleRate;
        private System.Windows.Forms.TextBox textBoxSampleRate;
        private System.Windows.Forms.Button buttonSetSampleRate;
        private System.Windows.Forms.CheckBox checkBoxAutoStim;
        private System.Windows.Forms.Panel panelOutput;
        private System.Windows.Forms.CheckBox checkBoxGuiOverflow;
        private System.Windows.Forms.CheckBox checkBoxSerialOverflow;
        private System.Windows.Forms.CheckBox checkBoxRecordOverflow;
        private System.Windows.Forms.Timer timerPlot;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
    }
}
