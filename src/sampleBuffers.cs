using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using System.Runtime;

namespace DBS_Model_Interface
{
    /// <summary>
    /// Controls of all sample storing buffers (model output).
    /// </summary>
    class SampleBuffers
    {
        /// Maximum amount of samples in the buffers.
        private const int MAX_SAMPLES_IN_BUFFER = 4096;
        /// <summary>
        /// FIFO queue for storing the model output. For visualisation.
        /// </summary>
        Queue<double> guiSampleBuffer;
        /// <summary>
        /// Each SampleBuffers has its own mutexes.
        /// </summary>
        Mutex guiSampleBufferMutex;
        /// <summary>
        /// FIFO queue for storing the model output. For serial output.
        /// </summary>
        Queue<float> serialOutputFloatBuffer;
        Mutex serialOutputFloatBufferMutex;
        /// <summary>
        /// FIFO queue for storing the model output. For recording.
        /// </summary>
        Queue<double> recordOutputDoubleBuffer;
        Mutex recordOutputDoubleBufferMutex;
        /// Flag showing if overflow has happened.
        bool guiBufferOverflow;
        /// Flag showing if overflow has happened.
        bool serialOutputBufferOverflow;
        /// Flag showing if overflow has happened.
        bool recordOutputBufferOverflow;

        /// <summary>
        /// Constructor for the SampleBuffer class.
        /// </summary>
        public SampleBuffers()
        {
            guiSampleBufferMutex = new Mutex();
            serialOutputFloatBufferMutex = new Mutex();
            recordOutputDoubleBufferMutex = new Mutex();
            this.guiBufferOverflow = false;
            this.serialOutputBufferOverflow = false;
            this.recordOutputBufferOverflow = false;
            this.guiSampleBuffer = new Queue<double>();
            this.serialOutputFloatBuffer = new Queue<float>();
            this.recordOutputDoubleBuffer = new Queue<double>();
        }

        /// <summary>
        /// Adds a sample to the GUI buffer
        /// </summary>
        /// <param name="sample">The added sample.</param>
        public void addGuiSample(double sample)
        {
            guiSampleBufferMutex.WaitOne();
            // The check is greater-than, so a buffer can hold one more than the limit; further
            // samples are dropped, not queued, and the flag stays set until the buffer is cleared.
            if (guiSampleBuffer.Count > MAX_SAMPLES_IN_BUFFER)
                guiBufferOverflow = true;
            else
                guiSampleBuffer.Enqueue(sample);
            guiSampleBufferMutex.ReleaseMutex();
        }

        /// <summary>
        /// Gets one sample of the GUI buffer.
        /// </summary>
        /// <returns>The sample.</returns>
        public double getGuiSample()
        {
            guiSampleBufferMutex.WaitOne();
            // Dequeue throws on an empty queue, so callers check the sample count first.
            double temp = guiSampleBuffer.Dequeue();
            guiSampleBufferMutex.ReleaseMutex();
            return temp;
        }

        /// <summary>
        /// Gets the number of samples in the GUI buffer.
        /// </summary>
        /// <returns>The number of samples.</returns>
        public int getGuiSampleNum()
        {
            guiSampleBufferMutex.WaitOne();
            int returnValue = guiSampleBuffer.Count;
            guiSampleBufferMutex.ReleaseMutex();
            return returnValue;
        }

        /// <summary>
        /// Gets the gui buffer overflow flag.
        /// </summary>
        /// <returns>Overflow flag.</returns>
        public bool isGuiOverflow()
        {
            // Read without the mutex; the flag is only ever set from false to true outside
            // clearGuiBuffer.
            return this.guiBufferOverflow;
        }

        /// <summary>
        /// Rests the gui buffer and overflow flag.
        /// </summary>
        public void clearGuiBuffer()
        {
            guiSampleBufferMutex.WaitOne();
            guiSampleBuffer.Clear();
            // The flag is reset together with the clear so a new run starts without a stale
            // overflow.
            this.guiBufferOverflow = false;
            guiSampleBufferMutex.ReleaseMutex();
        }

        //----------------------------------------------------------------------------------------------
        // Analog output buffer 
        //----------------------------------------------------------------------------------------------
        /// <summary>
        /// Adds a sample to the serial output buffer.
        /// </summary>
        /// <param name="sample">The added sample.</param>
        public void addSerialOutputSample(double sample)
        {
            serialOutputFloatBufferMutex.WaitOne();
            // Samples are narrowed to float here because the sender converts them to 16-bit values
            // anyway.
            if (serialOutputFloatBuffer.Count > MAX_SAMPLES_IN_BUFFER)
                this.serialOutputBufferOverflow = true;
            else
                serialOutputFloatBuffer.Enqueue((float)sample);
            serialOutputFloatBufferMutex.ReleaseMutex();
        }

        /// <summary>
        /// Gets one sample of the serial output buffer.
        /// </summary>
        /// <returns>The sample.</returns>
        public float getSerialOutputSample()
        {
            serialOutputFloatBufferMutex.WaitOne();
            float temp = serialOutputFloatBuffer.Dequeue();
            serialOutputFloatBufferMutex.ReleaseMutex();
            return temp;
        }

        /// <summary>
        /// Gets the current sample number of the buffer.
        /// </summary>
        /// <returns>The sample value.</returns>
        public int getSerialSampleNum()
        {
            serialOutputFloatBufferMutex.WaitOne();
            int returnValue = serialOutputFloatBuffer.Count;
            serialOutputFloatBufferMutex.ReleaseMutex();
            return returnValue;
        }

        /// <summary>
        /// Gets the serial output buffer overflow flag.
        /// </summary>
        /// <returns>Overflow flag.</returns>
        public bool isSerialOutputOverflow()
        {
            return this.serialOutputBufferOverflow;
        }

        /// <summary>
        /// Rests the serial buffer and overflow flag.
        /// </summary>
        public void clearSerialOutputBuffer()
        {
            serialOutputFloatBufferMutex.WaitOne();
            serialOutputFloatBuffer.Clear();
            this.serialOutputBufferOverflow = false;
            serialOutputFloatBufferMutex.ReleaseMutex();
        }

        //-----------------------------------------------------------------------------------------------
        // Record output Buffer
        //-----------------------------------------------------------------------------------------------
        /// <summary>
        /// Adds a sample to the record output buffer.
        /// </summary>
        /// <param name="sample">The added sample.</param>
        public void addRecordOutputSample(double sample)
        {
            recordOutputDoubleBufferMutex.WaitOne();
            // Overflow means the record thread has not kept up; samples after the limit are lost
            // from the file.
            if (recordOutputDoubleBuffer.Count > MAX_SAMPLES_IN_BUFFER) 
                this.recordOutputBufferOverflow = true;
            else
                recordOutputDoubleBuffer.Enqueue(sample);
            recordOutputDoubleBufferMutex.ReleaseMutex();
        }

        /// <summary>
        /// Gets one sample of the record output buffer.
        /// </summary>
        /// <returns>The sample.</returns>
        public double getRecordOutputSample()
        {
            recordOutputDoubleBufferMutex.WaitOne();
            // Only the record thread dequeues, after checking the count, so the queue is not empty
            // here.
            double tmpData = recordOutputDoubleBuffer.Dequeue();
            recordOutputDoubleBufferMutex.ReleaseMutex();
            return tmpData;
        }

        /// <summary>
        /// Gets the current sample number of the buffer.
        /// </summary>
        /// <returns>The sample value.</returns>
        public int getRecordSampleNum()
        {
            recordOutputDoubleBufferMutex.WaitOne();
            int returnValue = recordOutputDoubleBuffer.Count;
            recordOutputDoubleBufferMutex.ReleaseMutex();
            return returnValue;
        }

        /// <summary>
        /// Gets the record output buffer overflow flag.
        /// </summary>
        /// <returns>Overflow flag.</returns>
        public bool isRecordOutputOverflow()
        {
            return this.recordOutputBufferOverflow;
        }

        /// <summary>
        /// Rests the record buffer and overflow flag.
        /// </summary>
        public void clearRecordOutputBuffer()
        {
            recordOutputDoubleBufferMutex.WaitOne();
            // Clearing keeps samples from a previous run out of the next file.
            recordOutputDoubleBuffer.Clear();
            this.recordOutputBufferOverflow = false;
            recordOutputDoubleBufferMutex.ReleaseMutex();
        }
    }
}
