using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The named shared objects exist once in the process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DBS_Model_Interface.Tests
{
    /// <summary>
    /// Plays the simulation program's side of ModelCtl's shared memory in the test process.
    /// </summary>
    static class SimulationSide
    {
        private static readonly MemoryMappedFile simInFile = MemoryMappedFile.CreateNew(@"Global\DbsSampleInputFileMappingObject", 2562);
        private static readonly MemoryMappedFile simOutFile = MemoryMappedFile.CreateNew(@"Global\DbsSampleOutputFileMappingObject", 8194);
        private static readonly Semaphore simInSemaphore = new Semaphore(0, int.MaxValue, @"Global\dbsSharedInSemaphore");
        private static readonly Semaphore simOutSemaphore = new Semaphore(0, int.MaxValue, @"Global\dbsSharedOutSemaphore");
        internal static readonly MemoryMappedViewAccessor SimIn = simInFile.CreateViewAccessor();
        internal static readonly MemoryMappedViewAccessor SimOut = simOutFile.CreateViewAccessor();

        /// ModelCtl launches Basic_Model_4_Order.exe from the working folder; the stand-in there exits
        /// at once, leaving this side to the tests.
        static SimulationSide()
        {
            Directory.SetCurrentDirectory(Path.GetDirectoryName(typeof(SimulationSide).Assembly.Location));
        }

        internal static void ClearCommands()
        {
            SimIn.Write(0, (ushort)0);
        }

        /// The queued commands as code and argument; commands without an argument show 0.
        internal static List<Tuple<ushort, double>> Commands()
        {
            List<Tuple<ushort, double>> commands = new List<Tuple<ushort, double>>();
            for (int i = 0; i < SimIn.ReadUInt16(0); i++)
            {
                ushort code = SimIn.ReadUInt16(2 + i * 10);
                commands.Add(Tuple.Create(code, code >= 4 && code <= 9 ? SimIn.ReadDouble(4 + i * 10) : 0));
            }
            return commands;
        }

        internal static void WriteSamples(params double[] samples)
        {
            SimOut.WriteArray(2, samples, 0, samples.Length);
            SimOut.Write(0, (ushort)samples.Length);
            simOutSemaphore.Release();
        }
    }

    static class Helpers
    {
        /// Waits up to five seconds for the condition, letting the window's thread run meanwhile.
        internal static bool WaitUntil(Func<bool> condition)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.ElapsedMilliseconds > 5000)
                    return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        internal static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            return folder;
        }

        internal static T Find<T>(Form window, string name) where T : Control
        {
            return (T)window.Controls.Find(name, true)[0];
        }
    }
}
