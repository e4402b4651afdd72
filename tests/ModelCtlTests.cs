/*
 * Checks ModelCtl against the shared-memory protocol that the simulation stub serves. The tests
 * cover each command's code and value in order, a batch reaching all three SampleBuffers queues,
 * recovery from an impossible count, samples held while paused, silence while stopped, and pausing
 * under a steady flow of batches. SimulationSide records the commands and writes batches as the
 * model would.
 */
using System;
using System.Linq;
using System.Threading;
using Xunit;

namespace DBS_Model_Interface.Tests
{
    public class ModelCtlTests
    {
        /// <summary>
        /// Gives only the command codes, for checks where the values do not matter.
        /// </summary>
        private static ushort[] codes()
        {
            return SimulationSide.Commands().Select(command => command.Item1).ToArray();
        }

        [Fact]
        public void CommandsLandInTheirSlotsAndABatchReachesAllThreeBuffers()
        {
            SimulationSide.ClearCommands();
            SampleBuffers buffers = new SampleBuffers();
            ModelCtl modelCtl = new ModelCtl(buffers);
            modelCtl.startSimulationModel();
            modelCtl.setStimAmp(2.5);
            modelCtl.setStimDuty(2);
            modelCtl.setStimPeriod(500);
            modelCtl.setHParam(0.1);
            modelCtl.setTransferFuncParam(0.7);
            modelCtl.setNoiseLevel(0.02);
            modelCtl.setOriginalSignal();
            modelCtl.setLpFilterSignal();
            modelCtl.setBpFilterSignal();

            // Signal selectors 10 to 12 carry no value and arrive as 0.
            Assert.Equal(new[] { Tuple.Create((ushort)1, 0.0), Tuple.Create((ushort)4, 2.5), Tuple.Create((ushort)5, 2.0),
                                 Tuple.Create((ushort)6, 500.0), Tuple.Create((ushort)7, 0.1), Tuple.Create((ushort)8, 0.7),
                                 Tuple.Create((ushort)9, 0.02), Tuple.Create((ushort)10, 0.0), Tuple.Create((ushort)11, 0.0),
                                 Tuple.Create((ushort)12, 0.0) },
                         SimulationSide.Commands());

            SimulationSide.WriteSamples(0.25, -0.5, 0.125);
            // Waiting on the record count and then reading 0 at offset 0 of the output block shows
            // that the batch was consumed and its count reset.
            Assert.True(Helpers.WaitUntil(() => buffers.getRecordSampleNum() == 3));
            Assert.Equal(0, SimulationSide.SimOut.ReadUInt16(0));
            foreach (double sample in new[] { 0.25, -0.5, 0.125 })
            {
                Assert.Equal(sample, buffers.getGuiSample());
                Assert.Equal(sample, buffers.getSerialOutputSample());
                Assert.Equal(sample, buffers.getRecordOutputSample());
            }

            // A count beyond the 1024 samples that the output block holds: that batch is lost, and
            // the output mutex is free again for the simulation's next batch.
            SimulationSide.SimOut.Write(0, (ushort)2000);
            // Signals the bad batch the same way the model thread signals a real one.
            Semaphore.OpenExisting(@"Global\dbsSharedOutSemaphore").Release();
            Thread.Sleep(500);
            Mutex outMutex = Mutex.OpenExisting(@"Global\dbsSharedOutMutex");
            // This wait fails if ModelCtl kept the output mutex after rejecting the count.
            Assert.True(outMutex.WaitOne(5000));
            outMutex.ReleaseMutex();
            SimulationSide.WriteSamples(0.5);
            // A following batch of one sample must still arrive.
            Assert.True(Helpers.WaitUntil(() => buffers.getGuiSampleNum() == 1));
            modelCtl.stopSimulationModel();
        }

        [Fact]
        public void PauseHoldsTheSamplesStartResumesAndStoppedIgnoresParameters()
        {
            SimulationSide.ClearCommands();
            SampleBuffers buffers = new SampleBuffers();
            ModelCtl modelCtl = new ModelCtl(buffers);
            modelCtl.setStimAmp(2.5);
            // Before start, parameter setters send nothing.
            Assert.Empty(SimulationSide.Commands());

            modelCtl.startSimulationModel();
            modelCtl.pauseSimulationModel();
            SimulationSide.WriteSamples(0.25);
            Thread.Sleep(1000);
            // While paused, ModelCtl leaves the batch unread: the count stays 1 and no sample
            // reaches the buffers.
            Assert.Equal(0, buffers.getGuiSampleNum());
            Assert.Equal(1, SimulationSide.SimOut.ReadUInt16(0));

            modelCtl.startSimulationModel();
            Assert.True(Helpers.WaitUntil(() => buffers.getGuiSampleNum() == 1));
            modelCtl.stopSimulationModel();
            modelCtl.setNoiseLevel(0.02);
            // The codes are start, pause, start and stop. The noise level set after stop is not
            // sent.
            Assert.Equal(new ushort[] { 1, 3, 1, 2 }, codes());
        }

        [Fact]
        public void PausingWhileBatchesFlowLeavesNoBufferMutexAbandoned()
        {
            SimulationSide.ClearCommands();
            SampleBuffers buffers = new SampleBuffers();
            ModelCtl modelCtl = new ModelCtl(buffers);
            modelCtl.startSimulationModel();
            bool writing = true;
            // Volatile.Read lets the loop see writing turn false, so Join returns.
            Thread simulation = new Thread(() => { while (Volatile.Read(ref writing)) SimulationSide.WriteSamples(new double[1024]); });
            simulation.Start();
            for (int i = 0; i < 3; i++)
            {
                Thread.Sleep(700);
                modelCtl.pauseSimulationModel();
                // Each getter is called right after a pause that may cut into a batch, and each
                // must return without throwing. The test takes that as proof that no buffer mutex
                // was left abandoned.
                buffers.getGuiSampleNum();
                buffers.getSerialSampleNum();
                buffers.getRecordSampleNum();
                modelCtl.startSimulationModel();
            }
            writing = false;
            simulation.Join();
            modelCtl.stopSimulationModel();
        }
    }
}
