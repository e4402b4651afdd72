using System;
using System.IO.Ports;
using System.Threading;
using System.Runtime;
using System.IO;

namespace DBS_Model_Interface
{
     /// <summary>
     /// Controlls the storing of values in a .txt file.
     /// </summary>
    class RecordCtl : IDisposable
    {
        /// Buffer for the data to store.
        private SampleBuffers sampleBuffers;
        /// Thread for storing the data.
        private Thread recordSamplesThread;
        /// Folder of the local memmory where to save the data.
        private string folderName;
        /// Flag showing if an folder has been selected.
        private bool folderSelected;
        private bool startedSaving;
        /// Current rate of the data to be recorded.
        private int currentRecordRate;
        /// Factor of the sample rate at which to save data.
        private int currentRecordFactor;
        /// Current stim amplitude of the STN.
        private double stimAmp;
        /// Current stim frequency of the STN.
        private double stimFreq;
        /// Current stim duty cycle of the STN.
        private double stimPulse;
        /// Current record sample rate.
        private double sampleRate;
        /// Current param for the PC1 model.
        private double hParam;
        private Mutex stimParamsMutex;
        private StreamWriter energyRecordFile;

        /// <summary>
        /// Constructor for the RecordCtl class.
        /// </summary>
        /// <param name="sampleBuffers"></param>
        public RecordCtl(SampleBuffers sampleBuffers) 
        {
            this.sampleBuffers = sampleBuffers;
            folderSelected = false;
            this.currentRecordRate = 1000;
            // The record factor is how many buffered samples make one written line; 10000 over the
            // rate, so 1000 gives 10, i.e. every tenth sample is kept.
            this.currentRecordFactor = 10000 / currentRecordRate;
            stimParamsMutex = new Mutex();
        }

        /// <summary>
        /// Clean up method.
        /// </summary>
        public void Dispose()
        {
            try
            {
                stopRecordingData();
                // Stopping first lets the thread close its file; Abort is a fallback, and the
                // catch also covers a thread that was never created.
                recordSamplesThread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Storage thread function for the recorded data.
        /// Saved the data in a custom format by calling the writer later instead of inbetween every sample.
        /// </summary>
        public void recordThreadFunc()
        {
            // Both files share one timestamp so a sample file and its energy file can be paired by
            // name; the first line of each holds the record rate.
            DateTime time = DateTime.Now;
            string timeString = time.ToString("dd_MM_yy-HH_mm_ss");
            StreamWriter outputFile = new StreamWriter(Path.Combine(folderName, "cl_dbs_" + timeString + ".txt"));
            outputFile.WriteLine(currentRecordRate.ToString());
            // The energy file is opened under the mutex, so setReadEnergy sees it only with its
            // header written.
            stimParamsMutex.WaitOne();
            energyRecordFile = new StreamWriter(Path.Combine(folderName, "energy_cl_dbs_" + timeString + ".txt"));
            energyRecordFile.WriteLine(currentRecordRate.ToString());
            stimParamsMutex.ReleaseMutex();
            // Call the record thread as long as the stopping flag isn't set.
            while (startedSaving)
            {
                // Save as long as there are enough sample saved in the sample buffer.
                while (sampleBuffers.getRecordSampleNum() >= this.currentRecordFactor && startedSaving)
                {
                    // Create a inbetween buffer to have the record output and function params in one file line.
                    double outputSample = 0;
                    // All samples of the block are dequeued but only the last one is kept, so this
                    // decimates rather than averages.
                    for (int sampleCounter = 0; sampleCounter < currentRecordFactor; sampleCounter++)
                        outputSample = sampleBuffers.getRecordOutputSample();

                    // The parameter fields are read under the mutex so one line never mixes old
                    // and new settings from the setters.
                    stimParamsMutex.WaitOne();
                    string inbetweenStr = String.Format("{0:0.000000}", outputSample) +
                                          String.Format(";{0:0.00}", this.stimAmp) +
                                          String.Format(";{0:0.0}", this.stimFreq) +
                                          String.Format(";{0:0.0}", this.stimPulse) +
                                          String.Format(";{0:0.0}", this.sampleRate) +
                                          String.Format(";{0:0.000000}", this.hParam);
                    outputFile.WriteLine(inbetweenStr);
                    stimParamsMutex.ReleaseMutex();
                }
            }
            // Reached only after startedSaving drops, so the sample file is closed by this thread
            // while the energy file is closed by stopRecordingData.
            outputFile.Flush();
            outputFile.Close();
        }

        /// <summary>
        /// Setter function for the destination folder of the local memory.
        /// </summary>
        /// <param name="folder">The folder where to save.</param>
        public void setRecordFolder(string folder)
        {
            this.folderName = folder;
            this.folderSelected = true;
        }

        /// <summary>
        /// Start the recording of data to the local memory.
        /// </summary>
        public void startRecordingData()
        {
            // Without a folder nothing starts and no thread is created.
            if (folderSelected)
            {
                this.startedSaving = true;
                recordSamplesThread = new Thread(new ThreadStart(recordThreadFunc));
                recordSamplesThread.Priority = ThreadPriority.Normal;
                recordSamplesThread.Start();
            }
        }

        /// <summary>
        /// Stops the recording of data to the local memory.
        /// </summary>
        public void stopRecordingData()
        {
            if (startedSaving)
            {
                // Clearing the flag ends both loops of the record thread; the busy wait then
                // blocks until the file is flushed and closed before the energy file is closed.
                this.startedSaving = false;
                while (recordSamplesThread.IsAlive) ;
                stimParamsMutex.WaitOne();
                energyRecordFile.Close();
                energyRecordFile = null;
                stimParamsMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Set the record rate of the data to be recorded.
        /// </summary>
        /// <param name="newRate">The new record rate.</param>
        public void setRecordRate(int newRate)
        {
            // The rate is clamped to 1..1000, so the factor ranges from 10 to 10000 and is never a
            // division by zero.
            if (newRate > 1000)
                newRate = 1000;

            if (newRate < 1)
                newRate = 1;

            // The rate only changes while not recording, so the rate written in the file header
            // stays valid for the whole file.
            if (!this.startedSaving)
            {
                this.currentRecordRate = newRate;
                this.currentRecordFactor = 10000 / this.currentRecordRate;
            }
        }

        //--------------------------------------------------------------------------------------------
        // Mutexed setter functions                                                                   
        //---------------------------------------------------------------------------------------------
        /// <summary>
        /// Setter for the stim amplitude.
        /// </summary>
        public void setStimAmp(double newStimAmp)
        {
            stimParamsMutex.WaitOne();
            this.stimAmp = newStimAmp;
            stimParamsMutex.ReleaseMutex();
        }

        /// <summary>
        /// Setter for the stim frequency.
        /// </summary>
        public void setStimFrequency(double newStimFrequency)
        {
            stimParamsMutex.WaitOne();
            this.stimFreq = newStimFrequency;
            stimParamsMutex.ReleaseMutex();
        }

        /// <summary>
        /// Setter for the stim pulse time.
        /// </summary>
        public void setStimPulse(double newStimPulse)
        {
            stimParamsMutex.WaitOne();
            this.stimPulse = newStimPulse;
            stimParamsMutex.ReleaseMutex();
        }

        /// <summary>
        /// Setter for the recording sample rate.
        /// </summary>
        public void setSampleRate(double newSampleRate)
        {
            stimParamsMutex.WaitOne();
            this.sampleRate = newSampleRate;
            stimParamsMutex.ReleaseMutex();
        }

        /// <summary>
        /// Setter for the PC1 h parameter.
        /// </summary>
        public void setHParam(double newHParam)
        {
            stimParamsMutex.WaitOne();
            this.hParam = newHParam;
            stimParamsMutex.ReleaseMutex();
        }

        public void setReadEnergy(double readEnergy)
        {
            // Energy readings are dropped while not recording; the energy file exists only from
            // the record thread's start until stop closes it.
            if (startedSaving)
            {
                stimParamsMutex.WaitOne();
                string inbetweenStr = String.Format("{0:0.000000}", readEnergy) +
                                          String.Format(";{0:0.00}", this.stimAmp) +
                                          String.Format(";{0:0.0}", this.sampleRate) +
                                          String.Format(";{0:0.000000}", this.hParam);
                // The file is written under the mutex, so it cannot be closed meanwhile.
                if (energyRecordFile != null)
                {
                    energyRecordFile.WriteLine(inbetweenStr);
                    energyRecordFile.Flush();
                }
                stimParamsMutex.ReleaseMutex();
            }
        }
        
    }

}
