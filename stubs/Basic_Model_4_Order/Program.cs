// Stand-in for the simulation program Basic_Model_4_Order.exe, which is not part of this project.
// It creates the shared objects that ModelCtl opens and serves ModelCtl's protocol with a plain model:
// a 20 Hz oscillation that stimulation weakens, plus noise, at 10,000 samples a second.
// Mono keeps named objects inside one process, so this stand-in hosts the interface:
//   mono Basic_Model_4_Order.exe DBS_Model_Interface.exe
// runs the model on background threads and the interface's entry point in the same process.
// Started with no arguments, as ModelCtl launches it, it has nothing to do and exits.
using System;
using System.Diagnostics;
using System.IO.MemoryMappedFiles;
using System.Threading;

namespace Basic_Model_4_Order
{
    static class Program
    {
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

        private static readonly string[] COMMAND_NAMES = { "NO_COMMAND", "START_SIM", "STOP_SIM", "PAUSE_SIM",
            "SET_STIM_AMP", "SET_STIM_DUTY", "SET_STIM_PERIOD", "SET_H_PARAM", "SET_TRANSFER_FUNC",
            "SET_NOISE_LEVEL", "SET_ORIGINAL_SIGNAL", "SET_LPFILTER_SIGNAL", "SET_BPFILTER_SIGNAL" };

        private const int SAMPLE_RATE = 10000;
        private const int MAX_BATCH = 1024;

        private static MemoryMappedFile simInFile;
        private static MemoryMappedFile simOutFile;
        private static Mutex simInMutex;
        private static Mutex simOutMutex;
        private static Semaphore simInSemaphore;
        private static Semaphore simOutSemaphore;

        /// Guards the model state below, shared by the command and the model thread.
        private static readonly object modelLock = new object();
        private static bool running;
        private static long sampleIndex;
        private static double stimAmp;
        /// Stimulation period and pulse width in steps of 2e-5 s, as ModelCtl sends them.
        private static double stimPeriod = double.PositiveInfinity;
        private static double stimDuty;
        /// Gain of the mean stimulation on the oscillation.
        private static double hParam = 50;
        /// Amplitude of the oscillation without stimulation.
        private static double transferFuncParam = 0.5;
        private static double noiseLevel = 0.02;
        private static ushort signal = SET_ORIGINAL_SIGNAL;
        private static double lowPass40, lowPass10;
        private static readonly Random random = new Random();

        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length == 0)
                return 0;

            simInFile = MemoryMappedFile.CreateNew(@"Global\DbsSampleInputFileMappingObject", 2562);
            simOutFile = MemoryMappedFile.CreateNew(@"Global\DbsSampleOutputFileMappingObject", 8194);
            simInMutex = new Mutex(false, @"Global\DbsSharedInMutex");
            simOutMutex = new Mutex(false, @"Global\dbsSharedOutMutex");
            simInSemaphore = new Semaphore(0, int.MaxValue, @"Global\dbsSharedInSemaphore");
            simOutSemaphore = new Semaphore(0, int.MaxValue, @"Global\dbsSharedOutSemaphore");

            new Thread(commandThreadFunc) { IsBackground = true }.Start();
            new Thread(modelThreadFunc) { IsBackground = true }.Start();
            return AppDomain.CurrentDomain.ExecuteAssembly(args[0]);
        }

        /// <summary>
        /// A thread of the interface's that is aborted while it holds a mutex, such as SerialCtl's
        /// read thread sending a command when SerialCtl is disposed, leaves it abandoned; the wait
        /// still hands the mutex over.
        /// </summary>
        private static void take(Mutex mutex)
        {
            try { mutex.WaitOne(); }
            catch (AbandonedMutexException) { }
        }

        /// <summary>
        /// On each signal takes every queued command slot (2-byte code, 8-byte double) and empties
        /// the queue.
        /// </summary>
        private static void commandThreadFunc()
        {
            MemoryMappedViewAccessor simIn = simInFile.CreateViewAccessor();
            while (true)
            {
                simInSemaphore.WaitOne();
                take(simInMutex);
                int numberOfCommands = simIn.ReadUInt16(0);
                for (int i = 0; i < numberOfCommands; i++)
                    takeCommand(simIn.ReadUInt16(2 + i * 10), simIn.ReadDouble(4 + i * 10));
                simIn.Write(0, (ushort)0);
                simInMutex.ReleaseMutex();
            }
        }

        private static void takeCommand(ushort command, double value)
        {
            lock (modelLock)
            {
                switch (command)
                {
                    case START_SIM: running = true; break;
                    case PAUSE_SIM: running = false; break;
                    case STOP_SIM:
                        // The run ends; a later start begins a new one.
                        running = false;
                        sampleIndex = 0;
                        lowPass40 = lowPass10 = 0;
                        break;
                    case SET_STIM_AMP: stimAmp = value; break;
                    case SET_STIM_DUTY: stimDuty = value; break;
                    case SET_STIM_PERIOD: stimPeriod = value; break;
                    case SET_H_PARAM: hParam = value; break;
                    case SET_TRANSFER_FUNC: transferFuncParam = value; break;
                    case SET_NOISE_LEVEL: noiseLevel = value; break;
                    case SET_ORIGINAL_SIGNAL:
                    case SET_LPFILTER_SIGNAL:
                    case SET_BPFILTER_SIGNAL: signal = command; break;
                    default:
                        Console.WriteLine("unknown command " + command);
                        return;
                }
            }
            if (command >= SET_STIM_AMP && command <= SET_NOISE_LEVEL)
                Console.WriteLine(COMMAND_NAMES[command] + " " + value);
            else
                Console.WriteLine(COMMAND_NAMES[command]);
        }

        /// <summary>
        /// While running, writes the samples due since the last pass after those still unread, at
        /// most 1024 in all, and signals the batch. Paused or stopped, no samples fall due.
        /// </summary>
        private static void modelThreadFunc()
        {
            MemoryMappedViewAccessor simOut = simOutFile.CreateViewAccessor();
            double[] batch = new double[MAX_BATCH];
            Stopwatch clock = Stopwatch.StartNew();
            long due = 0;
            while (true)
            {
                Thread.Sleep(10);
                long now = clock.ElapsedTicks * SAMPLE_RATE / Stopwatch.Frequency;
                int numSamples = (int)Math.Min(now - due, MAX_BATCH);
                due = now;
                take(simOutMutex);
                lock (modelLock)
                {
                    // A new run drops the samples that the last one left unread.
                    int numUnread = sampleIndex == 0 ? 0 : simOut.ReadUInt16(0);
                    numSamples = Math.Min(numSamples, MAX_BATCH - numUnread);
                    if (running && numSamples > 0)
                    {
                        for (int i = 0; i < numSamples; i++)
                            batch[i] = nextSample();
                        simOut.WriteArray(2 + numUnread * 8, batch, 0, numSamples);
                        simOut.Write(0, (ushort)(numUnread + numSamples));
                    }
                    else
                        numSamples = 0;
                }
                simOutMutex.ReleaseMutex();
                if (numSamples > 0)
                    simOutSemaphore.Release();
            }
        }

        /// <summary>
        /// The oscillation shrinks with the mean stimulation: amplitude times the pulse's share of
        /// the period.
        /// </summary>
        private static double nextSample()
        {
            double t = (double)sampleIndex++ / SAMPLE_RATE;
            double meanStimulation = stimPeriod > 0 ? stimAmp * stimDuty / stimPeriod : 0;
            double noise = Math.Sqrt(-2 * Math.Log(1 - random.NextDouble())) * Math.Cos(2 * Math.PI * random.NextDouble());
            double sample = transferFuncParam * Math.Exp(-hParam * meanStimulation) * Math.Sin(2 * Math.PI * 20 * t)
                            + noiseLevel * noise;
            // One-pole low-passes at 40 Hz and 10 Hz; their difference passes the band between.
            lowPass40 += (sample - lowPass40) * (1 - Math.Exp(-2 * Math.PI * 40 / SAMPLE_RATE));
            lowPass10 += (sample - lowPass10) * (1 - Math.Exp(-2 * Math.PI * 10 / SAMPLE_RATE));
            if (signal == SET_LPFILTER_SIGNAL)
                return lowPass40;
            if (signal == SET_BPFILTER_SIGNAL)
                return lowPass40 - lowPass10;
            return sample;
        }
    }
}
