/*
 * Checks RecordCtl's files. The first line holds the record rate. Sample lines carry the sample
 * with the parameters in force, and energy lines carry their own set. A recording without a folder
 * writes nothing, and the rate is clamped to 1..1000.
 */
using System.IO;
using Xunit;

namespace DBS_Model_Interface.Tests
{
    public class RecordCtlTests
    {
        [Fact]
        public void RecordingKeepsTheLastSampleOfEachBlockWithTheParametersInForce()
        {
            string folder = Helpers.NewFolder();
            SampleBuffers buffers = new SampleBuffers();
            RecordCtl recordCtl = new RecordCtl(buffers);
            recordCtl.setRecordFolder(folder);
            recordCtl.setRecordRate(1000);
            recordCtl.setStimAmp(2.5);
            recordCtl.setStimFrequency(130);
            recordCtl.setStimPulse(60);
            recordCtl.setSampleRate(500);
            recordCtl.setHParam(0.1);
            // The values run from 0.001 to 0.025, so each recorded value shows which sample it
            // was.
            for (int i = 1; i <= 25; i++)
                buffers.addRecordOutputSample(i / 1000.0);

            recordCtl.startRecordingData();
            // Five left means 20 were taken. The expected file keeps the 10th and 20th, one line
            // for each block of ten.
            Assert.True(Helpers.WaitUntil(() => buffers.getRecordSampleNum() == 5));
            recordCtl.setReadEnergy(0.5);
            recordCtl.stopRecordingData();

            // A sample line is sample;amplitude;frequency;pulse;sample rate;h parameter, each with
            // a fixed number of decimal places.
            Assert.Equal(new[] { "1000", "0.010000;2.50;130.0;60.0;500.0;0.100000", "0.020000;2.50;130.0;60.0;500.0;0.100000" },
                         File.ReadAllLines(Directory.GetFiles(folder, "cl_dbs_*.txt")[0]));
            // An energy line is energy;amplitude;sample rate;h parameter.
            Assert.Equal(new[] { "1000", "0.500000;2.50;500.0;0.100000" }, File.ReadAllLines(Directory.GetFiles(folder, "energy_cl_dbs_*.txt")[0]));

            // The next recording's first reading, which may come before its energy file is opened.
            recordCtl.setRecordFolder(Helpers.NewFolder());
            // This part passes if the early reading throws nothing; no file is checked.
            recordCtl.startRecordingData();
            recordCtl.setReadEnergy(0.25);
            recordCtl.stopRecordingData();
        }

        [Fact]
        public void RateIsClampedAndNoFolderMeansNoFile()
        {
            RecordCtl withoutFolder = new RecordCtl(new SampleBuffers());
            withoutFolder.startRecordingData();
            withoutFolder.stopRecordingData();
            Assert.Empty(Directory.GetFiles(Directory.GetCurrentDirectory(), "*cl_dbs_*"));

            foreach (int rate in new[] { 5000, 0 })
            {
                string folder = Helpers.NewFolder();
                RecordCtl recordCtl = new RecordCtl(new SampleBuffers());
                recordCtl.setRecordFolder(folder);
                recordCtl.setRecordRate(rate);
                recordCtl.startRecordingData();
                recordCtl.stopRecordingData();
                // A rate of 5000 is cut to 1000, and 0 is raised to 1.
                Assert.Equal(rate == 0 ? "1" : "1000", File.ReadAllLines(Directory.GetFiles(folder, "cl_dbs_*.txt")[0])[0]);
            }
        }
    }
}
