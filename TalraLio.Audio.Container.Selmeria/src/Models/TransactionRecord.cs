using System.IO;
using System.Text;

namespace TalraLio.Audio.Container.Selmeria.Models
{
    /// <summary>
    /// One edit of the audio: Length bytes stored at FilePosition of its source stream that appear
    /// at AudioPosition of the edited output. In the "Transaction" stream a record is an ASCII line
    /// "filePosition,audioPosition,type,length\n"; the first three fields are written when it opens
    /// and the length when it closes.
    /// </summary>
    public class TransactionRecord
    {
        private long _openedAt = -1;

        internal TransactionRecord(long filePosition, long audioPosition, long length, TransactionType transactionType, DataSource source)
        {
            FilePosition = filePosition;
            AudioPosition = audioPosition;
            Length = length;
            TransactionType = transactionType;
            Source = source;
        }

        internal TransactionRecord(TransactionRecord other)
            : this(other.FilePosition, other.AudioPosition, other.Length, other.TransactionType, other.Source)
        {
        }

        public long FilePosition { get; set; }

        public long AudioPosition { get; set; }

        public long Length { get; set; }

        internal TransactionType TransactionType { get; }

        internal DataSource Source { get; }

        internal void OpenRecord(Stream stream)
        {
            stream.Seek(0, SeekOrigin.End);
            _openedAt = stream.Position;
            Write(stream, $"{FilePosition},{AudioPosition},{(int)TransactionType},");
        }

        internal void CloseRecord(Stream stream)
        {
            stream.Seek(0, SeekOrigin.End);
            Write(stream, $"{Length}\n");
        }

        /// <summary>
        /// Takes the opened line back out of the stream.
        /// </summary>
        internal void DiscardRecord(Stream stream)
        {
            if (_openedAt >= 0)
            {
                stream.SetLength(_openedAt);
            }
        }

        private static void Write(Stream stream, string text)
        {
            var bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        public override string ToString()
        {
            return $"{FilePosition},{AudioPosition},{(int)TransactionType},{Length}";
        }
    }
}
