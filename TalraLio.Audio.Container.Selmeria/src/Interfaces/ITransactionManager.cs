/*
 * Declares a manager that records audio edits as overwrite, insert or delete transactions, each
 * tied to a file position and an audio position, and that tracks the resulting audio length and
 * the wave header record. A transaction is opened with StartTransaction and ended with
 * StopTransaction or DiscardTransaction, and TransactionOpen reports which state it is in. Close
 * can optionally apply password protection.
 */
using TalraLio.Audio.Container.Selmeria.Models;
using TalraLio.Audio.Container.Selmeria.Wrappers;

namespace TalraLio.Audio.Container.Selmeria.Interfaces
{
    internal interface ITransactionManager
    {
        void Close(bool passwordProtect = false);
        void StartTransaction(long filePosition, long audioPosition, TransactionType transType);
        void StopTransaction();
        void DiscardTransaction();
        bool TransactionOpen { get; }
        void IncreaseLength(long audioLength);

        TransactionRecord GetTransactionRecord(int index);
        int GetRecordCount();

        long AudioLength { get; }
        bool IncludesHeader { get; }
        TransactionRecord FindTransactionRecordForPosition(long position);
        void Clip(int filePosition, int startPosition, int endPosition);
        void AddWaveHeader(long waveLength);
        void AddWaveRecord(long filePosition, long audioPosition, long length);
        void Initialise(ICompoundFileWrapper compoundFile, bool passwordProtected);
    }
}
