using System;
using System.ComponentModel;
using System.IO.Ports;
using System.Threading;

namespace DBS_Model_Interface
{
    /// <summary>
    /// Controlls the serial communication of the program.
    /// </summary>
    class SerialCtl : IDisposable
    {
        /// Standard container of the PC.
        private IContainer components;
        /// Serial port itself.
        private SerialPort serialPort1;
        /// Buffer for getting the model values to the serial output.
        private SampleBuffers sampleBuffers;
        /// Thread for checking if new commands are available.
        private Thread readCommandsThread;
        /// Thread for sending the model output to the EMU.
        private Thread sendSamplesThread;
        /// Current sample rate.
        private int currentSampleRate;
        /// Factor of the sample rate at which to send.
        private int currentSampleRateFactor;
        /// Flag for enabling autostimulation.
        private bool autoStimulation;
        /// Mutex for samples to send.
        private Mutex sampleSendMutex;
        /// Mutex for commands to recieve.
        private Mutex cmdRcvMutex;
        /// Mutex for changing the sample rate.
        private Mutex sampleRateMutex;
        /// <summary>
        /// Controller class for the storing of data on the local memmory.
        /// </summary>
        RecordCtl recordCtl;
        /// <summary>
        /// Controller class for the model itself.
        /// </summary>
        ModelCtl modelCtl;
        /// <summary>
        /// "Shotcut" class for returning values to the gui.
        /// </summary>
        DbsSimInterface dbsInterface;

        /// <summary>
        /// Constructor for the selial controll class.
        /// </summary>
        /// <param name="sampleBuffers">Buffer of the model class.</param>
        /// <param name="recordCtl">Controller of the record class.</param>
        /// <param name="modelCtl">Controller of the model class.</param>
        /// <param name="dbsInterface">Refrence for value changing in the gui.</param>
        public SerialCtl(SampleBuffers sampleBuffers, RecordCtl recordCtl, ModelCtl modelCtl, DbsSimInterface dbsInterface)
        {
            this.components = new System.ComponentModel.Container();
            this.autoStimulation = false;
            this.serialPort1 = new System.IO.Ports.SerialPort(this.components);
            this.serialPort1.BaudRate = 1000000;
            this.serialPort1.PortName = "COM12";
            this.recordCtl = recordCtl;
            this.modelCtl = modelCtl;
            this.sampleBuffers = sampleBuffers;
            this.currentSampleRate = 500;
            // As with recording, the factor is 10000 over the rate; 500 gives 20, so every
            // twentieth sample is sent.
            this.currentSampleRateFactor = 10000 / this.currentSampleRate;
            this.sampleSendMutex = new Mutex();
            this.cmdRcvMutex = new Mutex();
            this.sampleRateMutex = new Mutex();
            this.dbsInterface = dbsInterface;
        }

        /// <summary>
        /// Clean up method.
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Close the opened ports.
                if (serialPort1.IsOpen)
                {
                    serialPort1.Close();
                }
                readCommandsThread.Abort();
                sendSamplesThread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Sender thread, sending the model output to the EMU with a multiplier.
        /// </summary>
        public void sendThreadFunc()
        {
            while (serialPort1.IsOpen)
            {
                // The rate mutex is held across the whole send loop so the factor cannot change
                // while a block is being taken.
                this.sampleRateMutex.WaitOne();
                // Send if the requested number of samples is in the sample buffer
                while (sampleBuffers.getSerialSampleNum() >= currentSampleRateFactor)
                {
                    sampleSendMutex.WaitOne();
                    // Return if the port has been closed
                    if (!serialPort1.IsOpen)
                    {
                        sampleSendMutex.ReleaseMutex();
                        break;
                    }

                    double tempData = 0;
                    for (int sampleCounter = 0; sampleCounter < currentSampleRateFactor; sampleCounter++)
                        tempData = sampleBuffers.getSerialOutputSample();

                    // The model output is shifted by 0.6 and scaled so the range 0..1.2 maps onto
                    // 0..65535; for example an output of 0 becomes 0.6 and sends 32767.
                    tempData += 0.6;

                    Byte[] tempByte = BitConverter.GetBytes((ushort)(tempData * 0xFFFF / 1.2)); // Bogenausgang=0.6
                    // Two bytes in the platform byte order from BitConverter, little-endian on
                    // Windows.
                    serialPort1.Write(tempByte, 0, 2);

                    sampleSendMutex.ReleaseMutex();
                }

                this.sampleRateMutex.ReleaseMutex();

            }
        }

        /// <summary>
        /// Reciever thread, evaluating the commands from the EMU.
        /// </summary>
        public void readThreadFunc()
        {
            byte[] receivedValue = new byte[2];
            while (serialPort1.IsOpen)
            {
                // Commands are two bytes: an opcode and one value byte.
                while (commandBytesToRead() >= 2)
                {
                    cmdRcvMutex.WaitOne();
                    if (!serialPort1.IsOpen)
                    {
                        cmdRcvMutex.ReleaseMutex();
                        break;
                    }
                    try
                    {
                        serialPort1.Read(receivedValue, 0, 2);
                        switch (receivedValue[0])
                        {
                            case 2:
                                // The value byte is in steps of 10 Hz, e.g. 50 gives 500; it
                                // updates sender, display and record header together, with the
                                // rate as the sender clamps it.
                                int tempSampFreq = receivedValue[1]*10;
                                setSampleRate(tempSampFreq);
                                tempSampFreq = currentSampleRate;
                                dbsInterface.setSampleRateBox(""+tempSampFreq);
                                recordCtl.setSampleRate(tempSampFreq);
                                break;
                            case 3:
                                // Stimulation commands are ignored unless auto stimulation is
                                // enabled; the rate command is always applied.
                                if (this.autoStimulation)
                                {
                                    // Amplitude comes in tenths, e.g. 25 gives 2.5.
                                    double amplitude = receivedValue[1] / 10.0;
                                    modelCtl.setStimAmp(amplitude);
                                    recordCtl.setStimAmp(amplitude);
                                    dbsInterface.setAmplitudeBox("" + amplitude);
                                }
                                break;
                            case 4:
                                if (this.autoStimulation)
                                {
                                    
                                    // A value byte of 0 gives infinity here. The result is the
                                    // value's reciprocal in units of 2e-5 steps, e.g. 100 gives
                                    // 500.
                                    double period = 1.0 / receivedValue[1];
                                    period /= 2e-5;
                                    modelCtl.setStimPeriod(period);
                                    recordCtl.setStimFrequency(receivedValue[1]);
                                    dbsInterface.setFrequencyBox("" + receivedValue[1]);
                                }
                                break;
                            case 5:
                                if (this.autoStimulation)
                                {
                                    double rel_pulse_width = receivedValue[1] / 1e6;
                                    // The pulse width is floored at 20e-6, so 0..19 all record as
                                    // 20; it is then expressed in 2e-5 units, e.g. 40 becomes 2.
                                    if (rel_pulse_width < 20e-6)
                                        rel_pulse_width = 20e-6;
                                    recordCtl.setStimPulse(rel_pulse_width*1e6);
                                    
                                    rel_pulse_width = rel_pulse_width / 2e-5;
                                    modelCtl.setStimDuty(rel_pulse_width);
                                    dbsInterface.setPulseBox("" + receivedValue[1]);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure closes the port, which also ends both the read and the send
                        // loops.
                        if (serialPort1.IsOpen)
                            serialPort1.Close();
                        cmdRcvMutex.ReleaseMutex();
                        break;
                    }
                    cmdRcvMutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// The count is read outside the command mutex, so disconnectPort may close the port
        /// between the loop's open check and this read, which then throws; a closed port has no
        /// command to read.
        /// </summary>
        private int commandBytesToRead()
        {
            try { return serialPort1.BytesToRead; }
            catch (Exception) { return 0; }
        }

        /// <summary>
        /// Establishes a serial connection to the given port.
        /// Needs to be called before recording or sending any values.
        /// </summary>
        /// <param name="portName"></param>
        /// <returns>Returns true if sucessful.</returns>
        public bool connectPort(string portName)
        {
            // Connecting twice returns false without starting more threads.
            if (!serialPort1.IsOpen)
            {
                // Open the port
                serialPort1.PortName = portName;
                try { serialPort1.Open(); }
                catch { return false; }
                // Start the sending and recieeving threads
                sendSamplesThread = new Thread(new ThreadStart(sendThreadFunc));
                sendSamplesThread.Priority = ThreadPriority.AboveNormal;
                sendSamplesThread.Start();
                readCommandsThread = new Thread(new ThreadStart(readThreadFunc));
                readCommandsThread.Priority = ThreadPriority.Normal;
                readCommandsThread.Start();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Disconnects the serial port.
        /// </summary>
        /// <returns>Returns true if sucessful.</returns>
        public bool disconnectPort()
        {
            // Both mutexes are taken before closing, so neither thread is mid-write or mid-read
            // when the port closes. The read thread takes the rate mutex under cmdRcvMutex and the
            // send thread takes sampleSendMutex under the rate mutex, so cmdRcvMutex comes first.
            cmdRcvMutex.WaitOne();
            sampleSendMutex.WaitOne();
            if (serialPort1.IsOpen)
            {
                serialPort1.Close();

                // The mutexes are released before waiting on the threads, otherwise they could
                // never leave their loops and the wait would never end.
                sampleSendMutex.ReleaseMutex();
                cmdRcvMutex.ReleaseMutex();

                while (sendSamplesThread.IsAlive) ;
                while (readCommandsThread.IsAlive) ;
                return true;
            } 
            else
            {
                sampleSendMutex.ReleaseMutex();
                cmdRcvMutex.ReleaseMutex();
                return false;
            }
        }

        /// <summary>
        /// Set the sample rate to which the EMU is listening.
        /// </summary>
        /// <param name="newSampleRate">The requested sampling rate.</param>
        public void setSampleRate(int newSampleRate)
        {
            this.sampleRateMutex.WaitOne();
            if (newSampleRate > 1000)
                currentSampleRate = 1000;
            else if (newSampleRate < 1)
                currentSampleRate = 1;
            else
                currentSampleRate = newSampleRate;
            // Clamping to 1..1000 keeps the factor between 10 and 10000 and avoids division by
            // zero.
            this.currentSampleRateFactor = 10000 / currentSampleRate;
            this.sampleRateMutex.ReleaseMutex();
        }

        /// <summary>
        /// Enables sending parameter values from the EMU.
        /// </summary>
        public void enableAutoStim()
        {
            this.autoStimulation = true;
        }

        /// <summary>
        /// Disables sending parameter values from the EMU.
        /// </summary>
        public void disableAutoStim()
        {
            this.autoStimulation = false;
        }
    }
}
