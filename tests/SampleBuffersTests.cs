/*
 * Fills the GUI, serial-output and record-output queues of one SampleBuffers with 5000 samples
 * each. It checks that each queue caps its count at 4097, raises its own overflow flag, hands
 * samples back oldest first, and resets both count and flag on its own clear call.
 */
using Xunit;

namespace DBS_Model_Interface.Tests
{
    public class SampleBuffersTests
    {
        [Fact]
        public void EachBufferKeepsOrderDropsPastItsLimitAndClearsWithItsFlag()
        {
            SampleBuffers buffers = new SampleBuffers();
            // 5000 is past the 4097 cap, so the later values are dropped rather than the older
            // ones overwritten.
            for (int i = 0; i < 5000; i++)
            {
                buffers.addGuiSample(i);
                buffers.addSerialOutputSample(i);
                buffers.addRecordOutputSample(i);
            }

            Assert.Equal(4097, buffers.getGuiSampleNum());
            Assert.Equal(4097, buffers.getSerialSampleNum());
            Assert.Equal(4097, buffers.getRecordSampleNum());
            Assert.True(buffers.isGuiOverflow());
            Assert.True(buffers.isSerialOutputOverflow());
            Assert.True(buffers.isRecordOutputOverflow());
            // Reading 0 and then 1 shows that the kept samples are the first ones added, taken in
            // order.
            Assert.Equal(0, buffers.getGuiSample());
            Assert.Equal(0, buffers.getSerialOutputSample());
            Assert.Equal(0, buffers.getRecordOutputSample());
            Assert.Equal(1, buffers.getGuiSample());

            buffers.clearGuiBuffer();
            buffers.clearSerialOutputBuffer();
            buffers.clearRecordOutputBuffer();
            Assert.Equal(0, buffers.getGuiSampleNum());
            Assert.Equal(0, buffers.getSerialSampleNum());
            Assert.Equal(0, buffers.getRecordSampleNum());
            Assert.False(buffers.isGuiOverflow());
            Assert.False(buffers.isSerialOutputOverflow());
            Assert.False(buffers.isRecordOutputOverflow());
        }
    }
}
