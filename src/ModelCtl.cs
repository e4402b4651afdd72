/*
 * Starts an external simulation program and exchanges data with it through two named shared-memory
 * regions, each guarded by a named mutex and signalled by a named semaphore. Commands go out
 * through the input region as a count-prefixed list of 10-byte records; each one is appended under
 * the input mutex, and then the input semaphore is released. Samples come back through the output
 * region: a background receive thread waits on the output semaphore, reads a count-prefixed batch
 * of doubles under the output mutex, hands each value to three SampleBuffers queues and resets the
 * count to zero. A state field (STOPPED, RUNNING, PAUSED) decides which start, pause and stop
 * steps run. startSimulationModel must succeed before the signal-selection methods are called,
 * because they touch the input objects without a state check.
 */
using System;
using System.Threading;
using System.Diagnostics;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace DBS_Model_Interface
{
    /// <summary>
    /// Owns the simulation process, the receive thread and the handles to the shared objects, so
    /// Dispose (or the finalizer) sends the stop command and waits for the process to exit.
    /// </summary>
    class ModelCtl : IDisposable
    {

        /// <summary>
        /// STOPPED means no process or receive thread is active; PAUSED keeps the process and its
        /// shared objects open while the receive thread is gone.
        /// </summary>
        private enum simState_t {RUNNING, STOPPED, PAUSED};

        /// <summary>
        /// The "Global\" prefix puts these kernel object names in the machine-wide namespace, so
        /// the simulation program must use exactly the same names.
        /// </summary>
        private const String SHARED_SIM_OUT_NAME = "Global\\DbsSampleOutputFileMappingObject";
        private const String SHARED_SIM_OUT_MUTEX = "Global\\dbsSharedOutMutex";
        private const String SHARED_OUT_SEMAPHORE = @"Global\dbsSharedOutSemaphore";

        private const String SHARED_SIM_IN_NAME = "Global\\DbsSampleInputFileMappingObject";
        private const String SHARED_SIM_IN_MUTEX = "Global\\DbsSharedInMutex";
        private const String SHARED_IN_SEMAPHORE = @"Global\dbsSharedInSemaphore";

        private const String SIMULATION_PROGRAM_PATH = @"\x64\Release\Basic_Model_4_Order.exe";

        /// <summary>
        /// Each command record starts with one of these codes as a 2-byte value; codes 4 to 9 are
        /// followed by an 8-byte double, and the other codes leave those bytes unwritten.
        /// </summary>
        private const ushort NO_COMMAND = 0;
        private const ushort START_SIM = 1;
        private const ushort STOP_SIM = 2;
        private const ushort PAUSE_SIM = 3;
        private const ushort SET_STIM_AMP = 4;
        private const ushort SET_STIM_DUTY = 5;
        private const ushort SET_STIM_PERIOD = 6;
        private const ushort SET_H_PARAM = 7;
        private const ushort SET_TRANSFER_FUNC = 8;
        private const ushort SET_NOISE_LEVEL = 9;
        private const ushort SET_ORIGINAL_SIGNAL = 10;
        private const ushort SET_LPFILTER_SIGNAL = 11;
        private const ushort SET_BPFILTER_SIGNAL = 12;

        /// <summary>
        /// Read by the receive thread without a lock. The other methods write it only after the
        /// receive thread has been started or aborted.
        /// </summary>
        private simState_t simState;

        private SampleBuffers sampleBuffers;

        /// <summary>
        /// 2-byte command count plus 256 records of COMMAND_SIZE bytes each: 2 + 256 * 10 = 2562,
        /// which is why every append is refused once the count reaches 256.
        /// </summary>
        private const int MEM_IN_SIZE = 2562;
        /// <summary>
        /// 2-byte sample count plus room for 1024 doubles: 2 + 1024 * 8 = 8194.
        /// </summary>
        private const int MEM_OUT_SIZE = 8194;

        private const int MEM_NUM_DATA_OFFSET = 0;
        /// <summary>
        /// A 2-byte command code followed by an 8-byte double parameter.
        /// </summary>
        private const int COMMAND_SIZE = 10;

        /// <summary>
        /// A new thread is created on every start or resume, because pausing and stopping abort the
        /// previous one.
        /// </summary>
        private Thread rcvSamplesThread;

        private Mutex sharedSimOutMutex;
        private MemoryMappedFile mmSimOutFile;
        private Semaphore sharedSimOutSemaphore;

        private Mutex sharedSimInMutex;
        private MemoryMappedFile mmSimInFile;
        private Semaphore sharedSimInSemaphore;

        private Process simulationProgramProcess;

        /// <summary>
        /// Creates no process or shared objects yet; those are only made by startSimulationModel.
        /// </summary>
        public ModelCtl(SampleBuffers sampleBuffers)
        {
            this.sampleBuffers = sampleBuffers;

            simState = simState_t.STOPPED;
        }

        /// <summary>
        /// The finalizer sends a stop command, as Dispose does, and waits for the process to exit.
        /// </summary>
        ~ModelCtl()
        {
            // Unlike abortRcvThread, this aborts the receive thread without first taking the
            // output mutex.
            if (simState != simState_t.STOPPED)
            {
                rcvSamplesThread.Abort();
                if (simulationProgramProcess != null)
                {
                    sendStopCmd();
                    simulationProgramProcess.WaitForExit();
                }
            }
        }

        public void Dispose()
        {
            // Uses the same sequence as stopSimulationModel, except that simState is left
            // unchanged.
            if (simState != simState_t.STOPPED)
            {
                abortRcvThread();
                sendStopCmd();
                simulationProgramProcess.WaitForExit();
            }
            // The stop is sent, so the finalizer must not send another.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs until aborted. It reads only while RUNNING; in any other state the loop keeps
        /// checking simState without waiting.
        /// </summary>
        private void rcvThreadFunc()
        {
            // simState becomes RUNNING only after this thread starts and the start command is
            // sent, so this delay comes before the first check.
            Thread.Sleep(500);
            while (true)
            {
                if (simState == simState_t.RUNNING)
                {
                    try
                    {
                        // Waiting on the semaphore first means the thread blocks until the
                        // simulation signals a batch, and takes the mutex only to read it.
                        sharedSimOutSemaphore.WaitOne();
                        sharedSimOutMutex.WaitOne();

                        // 8192 bytes, enough for the 1024 samples the output region can hold after
                        // its count field.
                        Byte[] memData = new Byte[MEM_OUT_SIZE - 2];
                        MemoryMappedViewStream mmSimOutView = mmSimOutFile.CreateViewStream(MEM_NUM_DATA_OFFSET, 2);
                        mmSimOutView.Read(memData, 0, 2);
                        // BitConverter uses the machine's byte order, so the count (and later each
                        // double) must be written in that same order by the simulation.
                        ushort numOutputSamples = BitConverter.ToUInt16(memData, 0);
                        // A zero count means no batch is waiting. The count is still rewritten to
                        // zero below.
                        if (numOutputSamples > 0)
                        {
                            // Samples start right after the 2-byte count. For example, a count of
                            // 3 reads 24 bytes from offset 2, and sample i is decoded from bytes
                            // i*8 to i*8+7.
                            mmSimOutView = mmSimOutFile.CreateViewStream(2, 8 * numOutputSamples);
                            mmSimOutView.Read(memData, 0, 8 * numOutputSamples);
                            // Each sample is copied to the serial, GUI and record queues, in that
                            // order.
                            for (int i = 0; i < numOutputSamples; i++)
                            {
                                double doubleValue = BitConverter.ToDouble(memData, i * 8);
                                sampleBuffers.addSerialOutputSample(doubleValue);
                                sampleBuffers.addGuiSample(doubleValue);
                                sampleBuffers.addRecordOutputSample(doubleValue);
                            }
                        }
                        // Writing zero back marks the batch as consumed. The next batch is
                        // expected only after the semaphore is signalled again.
                        numOutputSamples = 0;
                        mmSimOutView = mmSimOutFile.CreateViewStream(MEM_NUM_DATA_OFFSET, 2);
                        memData = BitConverter.GetBytes(numOutputSamples);
                        mmSimOutView.Write(memData, 0, 2);

                        sharedSimOutMutex.ReleaseMutex();
                    }
                    catch (ThreadAbortException)
                    {
                    }
                    catch
                    {
                        // An abort comes only while this thread waits, as abortRcvThread holds the
                        // output mutex then; any other failure comes with the mutex taken (an
                        // abandoned one is taken too). A batch that cannot be read is lost, but
                        // the mutex is released for the next one.
                        sharedSimOutMutex.ReleaseMutex();
                    }
                }
            }
        }

        /// <summary>
        /// The receive thread fills the buffers only while it holds the output mutex, so aborting it
        /// under that mutex, and waiting for it to end, never leaves the output mutex or a buffer's
        /// mutex held by a dead thread.
        /// </summary>
        private void abortRcvThread()
        {
            // Holding the output mutex guarantees the thread is not in the middle of a batch. The
            // abort then lands while it waits, and Join makes sure it has ended before the mutex
            // is released.
            sharedSimOutMutex.WaitOne();
            rcvSamplesThread.Abort();
            rcvSamplesThread.Join();
            sharedSimOutMutex.ReleaseMutex();
        }

        /// <summary>
        /// From STOPPED this launches the program and opens all shared objects. From PAUSED it only
        /// restarts the receive thread and sends another start command. In RUNNING it does nothing.
        /// </summary>
        public void startSimulationModel()
        {
            if(simState == simState_t.STOPPED)
            {
                try
                {
                    // The program is looked up in the current working directory, not the directory
                    // of the executable.
                    String simulationProgramPath = Directory.GetCurrentDirectory();
                    simulationProgramPath = simulationProgramPath + @"\Basic_Model_4_Order.exe";

                    // Start simulation program
                    simulationProgramProcess = new Process();
                    simulationProgramProcess.StartInfo.FileName = simulationProgramPath;
                    simulationProgramProcess.StartInfo.UseShellExecute = false;
                    simulationProgramProcess.StartInfo.RedirectStandardOutput = false;
                    simulationProgramProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    simulationProgramProcess.StartInfo.CreateNoWindow = false;
                    simulationProgramProcess.Start();
                    // The program gets this time to create its shared objects. The OpenExisting
                    // calls below throw if those objects do not exist yet, and the catch below
                    // then kills the program.
                    Thread.Sleep(500);

                    // This constructor opens the named mutex if the simulation already created it,
                    // or creates it otherwise. The mapping and the semaphores, by contrast, must
                    // already exist.
                    sharedSimOutMutex = new Mutex(false, SHARED_SIM_OUT_MUTEX);
                    mmSimOutFile = MemoryMappedFile.OpenExisting(SHARED_SIM_OUT_NAME, MemoryMappedFileRights.ReadWrite);
                    sharedSimOutSemaphore = Semaphore.OpenExisting(SHARED_OUT_SEMAPHORE);

                    sharedSimInMutex = new Mutex(false, SHARED_SIM_IN_MUTEX);
                    mmSimInFile = MemoryMappedFile.OpenExisting(SHARED_SIM_IN_NAME, MemoryMappedFileRights.ReadWrite);
                    sharedSimInSemaphore = Semaphore.OpenExisting(SHARED_IN_SEMAPHORE);

                    // The thread is started before the start command is sent, so it is already
                    // waiting on the output semaphore when the first batch can arrive.
                    rcvSamplesThread = new Thread(new ThreadStart(rcvThreadFunc));
                    rcvSamplesThread.Priority = ThreadPriority.Highest;
                    rcvSamplesThread.Start();

                    sendStartCmd();

                    // Set last, so a failure in any earlier step leaves simState at STOPPED and a
                    // later call tries a full start again.
                    simState = simState_t.RUNNING;
                }
                catch
                {
                    // A program that was started is ended again, so a retry does not launch a
                    // second copy beside it.
                    try { simulationProgramProcess.Kill(); }
                    catch { }
                    throw;
                }
            }
            else if(simState == simState_t.PAUSED)
            {
                // The previous receive thread was aborted by pauseSimulationModel, so a new one is
                // needed. The process and shared objects are reused.
                rcvSamplesThread = new Thread(new ThreadStart(rcvThreadFunc));
                rcvSamplesThread.Priority = ThreadPriority.Highest;
                rcvSamplesThread.Start();

                sendStartCmd();

                simState = simState_t.RUNNING;
            }
        }

        /// <summary>
        /// The receive thread is aborted before the stop command is sent, so no batch is being read
        /// while the process shuts down. WaitForExit blocks until the process actually ends.
        /// </summary>
        public void stopSimulationModel()
        {
            if(simState != simState_t.STOPPED)
            {
                abortRcvThread();
                sendStopCmd();
                simulationProgramProcess.WaitForExit();
                simState = simState_t.STOPPED;
            }
        }

        /// <summary>
        /// Only a running model can be paused. The program keeps running and receives the pause
        /// command.
        /// </summary>
        public void pauseSimulationModel()
        {
            if(simState == simState_t.RUNNING)
            {
                abortRcvThread();
                sendPauseCmd();
                simState = simState_t.PAUSED;
            }
        }

        /// <summary>
        /// Appends a START_SIM record with no parameter, following the append protocol described in
        /// setStimAmp.
        /// </summary>
        private void sendStartCmd()
        {
            sharedSimInMutex.WaitOne();

            MemoryMappedViewStream mmSimInView = mmSimInFile.CreateViewStream(MEM_NUM_DATA_OFFSET, 2);

            Byte[] commandsCount = new Byte[2];
            mmSimInView.Read(commandsCount, 0, 2);
            ushort numberOfCommands = BitConverter.ToUInt16(commandsCount, 0);
            // Records go at offset 2 + count * 10. A count of 256 or more means the region is
            // full, so the command is dropped, yet the mutex and semaphore are still released
            // below.
            if (numberOfCommands < 256)
            {
                mmSimInView = mmSimInFile.CreateViewStream(2 + numberOfCommands * COMMAND_SIZE, 2);
                commandsCount = BitConverter.GetBytes(START_SIM);
                mmSimInView.Write(commandsCount, 0, 2);
                // The count is written only after the record, so a reader holding the mutex never
                // sees a count that includes an unwritten record.
                numberOfCommands++;
                mmSimInView = mmSimInFile.CreateViewStream(MEM_NUM_DATA_OFFSET, 2);
                commandsCount = BitConverter.GetBytes(numberOfCommands);
                mmSimInView.Write(commandsCount, 0, 2);
            }

            sharedSimInMutex.ReleaseMutex();
            // Released after the mutex, so when the simulation wakes on the semaphore the mutex is
            // already free. The semaphore is released once per call, even when the record was
            // dropped.
            sharedSimInSemaphore.Release();
        }

        /// <summary>
        /// Appends a STOP_SIM record with no parameter. The callers then wait for the process to
        /// exit.
        /// </summary>
        private void sendStopCmd()
        {
            sharedSimInMutex.WaitOne();

            MemoryMappedViewStream mmSimInView = mmSimInFile.CreateViewStream(MEM_NUM_DATA_OFFSET, 2);

            Byte[] commandsCount = new Byte[2];
            mmSimInView.Read(commandsCount, 0, 2);
            ushort numberOfCommands = BitConverter.ToUInt16(commandsCount, 0);
            if (numberOfCommands < 256)
            {
                mmSimInView = mmSimInFile.CreateViewStream(2 + numberOfCommands * COMMAND_SIZE, 2);
                commandsCount = BitConverter.GetBytes(STOP_SIM);

                mmSimInView.Write(commandsCount, 0, 2);
                numberOfCommands++;
                mmSimInView = mmSimInFile.CreateViewStream(MEM_NUM_DATA_OFFSET, 2);
                commandsCount = BitConverter.GetBytes(numberOfCommands);
                mmSimInView.Write(commandsCount, 0, 2);
            }
            sharedSimInMutex.ReleaseMutex();
            sharedSimInSemaphore.Release();
        }

        /// <summary>
        /// Appends a PAUSE_SIM record with no parameter.
        /// </summary>
        private void sendPauseCmd()
        {
            sharedSimInMutex.WaitOne();
            MemoryMappedViewStream mmSimInView = mmSimInFile.CreateViewStream(MEM_NUM_DATA_OFFSET, 2);

            Byte[] commandsCount = new Byte[2];
            mmSimInView.Read(commandsCount, 0, 2);
            ushort numberOfCommands = BitConverter.ToUInt16(commandsCount, 0);
            if (numberOfCommands < 256)
            {
                mmSimInView = mmSimInFile.CreateViewStream(2 + numberOfCommands * COMMAND_SIZE, 2);
                commandsCount = BitConverter.GetBytes(PAUSE_SIM);

                mmSimInView.Write(commandsCount, 0, 2);
                numberOfCommands++;
                mmSimInView = mmSimInFile.CreateViewStream(MEM_NUM_DATA_OFFSET, 2);
                commandsCount = BitConverter.GetBytes(numberOfCommands);
                mmSimInView.Write(commandsCount, 0, 2);
            }
            sharedSimInMutex.ReleaseMutex();
            sharedSimInSemaphore.Release();
        }

        /// <summary>
        /// Sends nothing while STOPPED. Otherwise it appends one 10-byte record under the input
        /// mutex: the code at 2 + count * 10 and the double right after it. For example, with count
        /// 3 the code goes to offset 32, the value to offsets 34 to 41, and the count becomes 4.
        /// </summary>
        public void setStimAmp(double stimAmp)
        {
            if (simState != simState_t.STOPPED)
            {
                sharedSimInMutex.WaitOne();
                MemoryMappedViewStream mmSimInView = mmSimInFile.CreateViewStream(MEM_NUM_DATA_OFFSET, 2);

                Byte[] commandsCount = new Byte[2];
                mmSimInView.Read(commandsCount, 0, 2);
                ushort numberOfCommands = BitConverter.ToUInt16(commandsCount, 0);
                if (numberOfCommands < 256)
                {
                    mmSimInView = mmSimInFile.CreateViewStream(2 + numberOfCommands * COMMAND_SIZE, 2);
                    commandsCount = BitConverter.GetBytes(SET_STIM_AMP);
                    mmSimInView.Write(commandsCount, 0, 2);

                    // The double is written in machine byte order, directly after its 2-byte code.
                    commandsCount = BitConverter.GetBytes(stimAmp);
                    MemoryMappedViewStream mmSimInView1 = mmSimInFile.CreateViewStream(2 + numberOfCommands * COMMAND_SIZE + 2, 8);
                    mmSimInView1.Write(commandsCount, 0, 8);

                    numberOfCommands++;
                    mmSimInView = mmSimInFile.CreateViewStream(MEM_NUM_DATA_OFFSET, 2);
                    commandsCount = BitConverter.GetBytes(numberOfCommands);
                    mmSimInView.Write(commandsCount, 0, 2);

                }
                sharedSimInMutex.ReleaseMutex();
                sharedSimInSemaphore.Release();
            }
        }

        /// <summary>
        /// Same append as setStimAmp, with code SET_STIM_DUTY.
        /// </summary>
        public void setStimDuty(double stimDuty)
        {
            if (simState != simState_t.STOPPED)
            {
                sharedSimInMutex.WaitOne();
                MemoryMappedViewStream mmSimInView = mmSimInFile.CreateViewStream(MEM_NUM_DATA_OFFSET, 2);

                Byte[] commandsCount = new Byte[2];
                mmSimInView.Read(commandsCount, 0, 2);
                ushort numberOfCommands = BitConverter.ToUInt16(commandsCount, 0);
                if (numberOfCommands < 256)
                {
                    mmSimInView = mmSimInFile.CreateViewStream(2 + numberOfCommands * COMMAND_SIZE, 2);
                    commandsCount = BitConverter.GetBytes(SET_STIM_DUTY);
                    mmSimInView.Write(commandsCount, 0, 2);

                    commandsCount = BitConverter.GetBytes(stimDuty);
                    MemoryMappedViewStream mmSimInView1 = mmSimInFile.CreateViewStream(2 + numberOfCommands * COMMAND_SIZE + 2, 8);
                    mmSimInView1.Write(commandsCount, 0, 8);

                    numberOfCommands++;
                    mmSimInView = mmSimInFile.CreateViewStream(MEM_NUM_DATA_OFFSET, 2);
                    commandsCount = BitConverter.GetBytes(numberOfCommands);
                    mmSimInView.Write(commandsCount, 0, 2);

                }
                sharedSimInMutex.ReleaseMutex();
                sharedSimInSemaphore.Release();
            }
        }

        /// <summary>
        /// Same append as setStimAmp, with code SET_STIM_PERIOD.
        /// </summary>
        public void setStimPeriod(double stimPeriod)
        {
            if (simState != simState_t.STOPPED)
            {
                sharedSimInMutex.WaitOne();
                MemoryMappedViewStream mmSimInView = mmSimInFile.CreateViewStream(MEM_NUM_DATA_OFFSET, 2);

                Byte[] commandsCount = new Byte[2];
                mmSimInView.Read(commandsCount, 0, 2);
                ushort numberOfCommands = BitConverter.ToUInt16(commandsCount, 0);
                if (numberOfCommands < 256)
                {
                    mmSimInView = mmSimInFile.CreateViewStream(2 + numberOfCommands * COMMAND_SIZE, 2);
                    commandsCount = BitConverter.GetBytes(SET_STIM_PERIOD);
                    mmSimInView.Write(commandsCount, 0, 2);

                    commandsCount = BitConverter.GetBytes(stimPeriod);
                    MemoryMappedViewStream mmSimInView1 = mmSimInFile.CreateViewStream(2 + numberOfCommands * COMMAND_SIZE + 2, 8);
                    mmSimInView1.Write(commandsCount, 0, 8);

                    numberOfCommands++;
                    mmSimInView = mmSimInFile.CreateViewStream(MEM_NUM_DATA_OFFSET, 2);
                    commandsCount = BitConverter.GetBytes(numberOfCommands);
                    mmSimInView.Write(commandsCount, 0, 2);

                }
                sharedSimInMutex.ReleaseMutex();
                sharedSimInSemaphore.Release();
            }
        }
        
        /// <summary>
        /// Same append as setStimAmp, with code SET_H_PARAM.
        /// </summary>
        public void setHParam(double hParam)
        {
            if (simState != simState_t.STOPPED)
            {
                sharedSimInMutex.WaitOne();
                MemoryMappedViewStream mmSimInView = mmSimInFile.CreateViewStream(MEM_NUM_DATA_OFFSET, 2);

                Byte[] commandsCount = new Byte[2];
                mmSimInView.Read(commandsCount, 0, 2);
                ushort numberOfCommands = BitConverter.ToUInt16(commandsCount, 0);
                if (numberOfCommands < 256)
                {
                    mmSimInView = mmSimInFile.CreateViewStream(2 + numberOfCommands * COMMAND_SIZE, 2);
                    commandsCount = BitConverter.GetBytes(SET_H_PARAM);
                    mmSimInView.Write(commandsCount, 0, 2);

                    commandsCount = BitConverter.GetBytes(hParam);
                    MemoryMappedViewStream mmSimInView1 = mmSimInFile.CreateViewStream(2 + numberOfCommands * COMMAND_SIZE + 2, 8);
                    mmSimInView1.Write(commandsCount, 0, 8);

                    numberOfCommands++;
                    mmSimInView = mmSimInFile.CreateViewStream(MEM_NUM_DATA_OFFSET, 2);
                    commandsCount = BitConverter.GetBytes(numberOfCommands);
                    mmSimInView.Write(commandsCount, 0, 2);

                }
                sharedSimInMutex.ReleaseMutex();
                sharedSimInSemaphore.Release();
            }
        }

        /// <summary>
        /// Same append as setStimAmp, with code SET_TRANSFER_FUNC.
        /// </summary>
        public void setTransferFuncParam(double transferFuncParam)
        {
            if (simState != simState_t.STOPPED)
            {
                sharedSimInMutex.WaitOne();
                MemoryMappedViewStream mmSimInView = mmSimInFile.CreateViewStream(MEM_NUM_DATA_OFFSET, 2);

                Byte[] commandsCount = new Byte[2];
                mmSimInView.Read(commandsCount, 0, 2);
                ushort numberOfCommands = BitConverter.ToUInt16(commandsCount, 0);
                if (numberOfCommands < 256)
                {
                    mmSimInView = mmSimInFile.CreateViewStream(2 + numberOfCommands * COMMAND_SIZE, 2);
                    commandsCount = BitConverter.GetBytes(SET_TRANSFER_FUNC);
                    mmSimInView.Write(commandsCount, 0, 2);

                    commandsCount = BitConverter.GetBytes(transferFuncParam);
                    MemoryMappedViewStream mmSimInView1 = mmSimInFile.CreateViewStream(2 + numberOfCommands * COMMAND_SIZE + 2, 8);
                    mmSimInView1.Write(commandsCount, 0, 8);

                    numberOfCommands++;
                    mmSimInView = mmSimInFile.CreateViewStream(MEM_NUM_DATA_OFFSET, 2);
                    commandsCount = BitConverter.GetBytes(numberOfCommands);
                    mmSimInView.Write(commandsCount, 0, 2);

                }
                sharedSimInMutex.ReleaseMutex();
                sharedSimInSemaphore.Release();
            }
        }

        /// <summary>
        /// Same append as setStimAmp, with code SET_NOISE_LEVEL.
        /// </summary>
        public void setNoiseLevel(double noiseLevel)
        {
            if (simState != simState_t.STOPPED)
            {
                sharedSimInMutex.WaitOne();
                MemoryMappedViewStream mmSimInView = mmSimInFile.CreateViewStream(MEM_NUM_DATA_OFFSET, 2);

                Byte[] commandsCount = new Byte[2];
                mmSimInView.Read(commandsCount, 0, 2);
                ushort numberOfCommands = BitConverter.ToUInt16(commandsCount, 0);
                if (numberOfCommands < 256)
                {
                    mmSimInView = mmSimInFile.CreateViewStream(2 + numberOfCommands * COMMAND_SIZE, 2);
                    commandsCount = BitConverter.GetBytes(SET_NOISE_LEVEL);
                    mmSimInView.Write(commandsCount, 0, 2);

                    commandsCount = BitConverter.GetBytes(noiseLevel);
                    MemoryMappedViewStream mmSimInView1 = mmSimInFile.CreateViewStream(2 + numberOfCommands * COMMAND_SIZE + 2, 8);
                    mmSimInView1.Write(commandsCount, 0, 8);

                    numberOfCommands++;
                    mmSimInView = mmSimInFile.CreateViewStream(MEM_NUM_DATA_OFFSET, 2);
                    commandsCount = BitConverter.GetBytes(numberOfCommands);
                    mmSimInView.Write(commandsCount, 0, 2);

                }
                sharedSimInMutex.ReleaseMutex();
                sharedSimInSemaphore.Release();
            }
        }

        /// <summary>
        /// Appends a SET_ORIGINAL_SIGNAL record with no parameter. Unlike the value setters, it
        /// does not check simState, so the input mutex and mapping must already exist.
        /// </summary>
        public void setOriginalSignal()
        {
            sharedSimInMutex.WaitOne();
            MemoryMappedViewStream mmSimInView = mmSimInFile.CreateViewStream(MEM_NUM_DATA_OFFSET, 2);

            Byte[] commandsCount = new Byte[2];
            mmSimInView.Read(commandsCount, 0, 2);
            ushort numberOfCommands = BitConverter.ToUInt16(commandsCount, 0);
            if (numberOfCommands < 256)
            {
                mmSimInView = mmSimInFile.CreateViewStream(2 + numberOfCommands * COMMAND_SIZE, 2);
                commandsCount = BitConverter.GetBytes(SET_ORIGINAL_SIGNAL);
                mmSimInView.Write(commandsCount, 0, 2);

                numberOfCommands++;
                mmSimInView = mmSimInFile.CreateViewStream(MEM_NUM_DATA_OFFSET, 2);
                commandsCount = BitConverter.GetBytes(numberOfCommands);
                mmSimInView.Write(commandsCount, 0, 2);

            }
            sharedSimInMutex.ReleaseMutex();
            sharedSimInSemaphore.Release();
        }

        /// <summary>
        /// Appends a SET_LPFILTER_SIGNAL record with no parameter and no state check, like
        /// setOriginalSignal.
        /// </summary>
        public void setLpFilterSignal()
        {
            sharedSimInMutex.WaitOne();
            MemoryMappedViewStream mmSimInView = mmSimInFile.CreateViewStream(MEM_NUM_DATA_OFFSET, 2);

            Byte[] commandsCount = new Byte[2];
            mmSimInView.Read(commandsCount, 0, 2);
            ushort numberOfCommands = BitConverter.ToUInt16(commandsCount, 0);
            if (numberOfCommands < 256)
            {
                mmSimInView = mmSimInFile.CreateViewStream(2 + numberOfCommands * COMMAND_SIZE, 2);
                commandsCount = BitConverter.GetBytes(SET_LPFILTER_SIGNAL);
                mmSimInView.Write(commandsCount, 0, 2);

                numberOfCommands++;
                mmSimInView = mmSimInFile.CreateViewStream(MEM_NUM_DATA_OFFSET, 2);
                commandsCount = BitConverter.GetBytes(numberOfCommands);
                mmSimInView.Write(commandsCount, 0, 2);

            }
            sharedSimInMutex.ReleaseMutex();
            sharedSimInSemaphore.Release();
        }

        /// <summary>
        /// Appends a SET_BPFILTER_SIGNAL record with no parameter and no state check, like
        /// setOriginalSignal.
        /// </summary>
        public void setBpFilterSignal()
        {
            sharedSimInMutex.WaitOne();
            MemoryMappedViewStream mmSimInView = mmSimInFile.CreateViewStream(MEM_NUM_DATA_OFFSET, 2);

            Byte[] commandsCount = new Byte[2];
            mmSimInView.Read(commandsCount, 0, 2);
            ushort numberOfCommands = BitConverter.ToUInt16(commandsCount, 0);
            if (numberOfCommands < 256)
            {
                mmSimInView = mmSimInFile.CreateViewStream(2 + numberOfCommands * COMMAND_SIZE, 2);
                commandsCount = BitConverter.GetBytes(SET_BPFILTER_SIGNAL);
                mmSimInView.Write(commandsCount, 0, 2);

                numberOfCommands++;
                mmSimInView = mmSimInFile.CreateViewStream(MEM_NUM_DATA_OFFSET, 2);
                commandsCount = BitConverter.GetBytes(numberOfCommands);
                mmSimInView.Write(commandsCount, 0, 2);

            }
            sharedSimInMutex.ReleaseMutex();
            sharedSimInSemaphore.Release();
        }


    }
}
