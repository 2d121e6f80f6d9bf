/*
 * StreamWriter that counts the encoded bytes of each Write(string), starting from the stream's
 * length, and raises OnMaxFileSizeExceeded once the count passes MaxLogFileSize. For example, with
 * a 10 MB cap, appending to a 9.5 MB file raises it after about 0.5 MB more. It flushes first, so
 * buffered text reaches the stream before the handler acts.
 */
using System.IO;

namespace TalraLio.Diagnostics
{
    public class TraceWriter : StreamWriter
    {
        private long LogFileSize { get; set; }
        public long MaxLogFileSize { get; set; }
        /// <summary>
        /// The empty default handler lets the event be raised with no subscribers.
        /// </summary>
        public event MaxFileSizeExceeded OnMaxFileSizeExceeded = () => { };

        public TraceWriter(Stream stream, long maxLogFileSize)
            : base(stream)
        {
            MaxLogFileSize = maxLogFileSize;
            Initialise();
        }

        public override void Write(string value)
        {
            base.Write(value);

            if (MaxFileSizeExceeded(value))
            {
                Flush();
                OnMaxFileSizeExceeded();
            }
        }

        private bool MaxFileSizeExceeded(string value)
        {
            var returnValue = false;

            LogFileSize += Encoding.GetByteCount(value);

            if (LogFileSize > MaxLogFileSize)
                returnValue = true;

            return returnValue;
        }

        private void Initialise()
        {
            LogFileSize = BaseStream.Length;
        }
    }
}
