using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using TalraLio.Audio.Container.Selmeria.Exceptions;
using TalraLio.Audio.Container.Selmeria.Helpers;
using TalraLio.Audio.Container.Selmeria.Interfaces;
using TalraLio.Audio.Container.Selmeria.Models;
using TalraLio.Audio.Container.Selmeria.Wrappers;

namespace TalraLio.Audio.Container.Selmeria.Managers
{
    internal class TransactionManager : ITransactionManager
    {
        private const string TransactionStreamName = "Transaction";
        private const string ProtectedTransactionStreamName = "Transaction1";

        //Compound document stream that records changes to a Bh file
        private ICfStreamWrapper _stream;
        private ICompoundFileWrapper _compoundFile;

        //Cache of transaction records
        private readonly System.Collections.Generic.List<TransactionRecord> _transactionRecords;

        //Open (currently being recorded) transaction record
        private TransactionRecord _currentTransaction;

        //Length of data in the data stream - used when creating new transaction records
        private long _dataFileLength;

        //Used to calculate the Audio length (the length of all the transaction records in the stream)
        private bool _updateCachedAudioLength = true;
        private long _cachedAudioLength;

        //A Boolean value that tells whether this transaction stream is for a password protected Bh File.
        private bool _protected;

        //Used to flag that this transaction manager has added.
        private bool _includesHeader;

        /// <summary>
        /// Public name of this file object
        /// </summary>
        public string Name => _protected ? ProtectedTransactionStreamName : TransactionStreamName;

        /// <summary>
        /// Constructor
        /// </summary>
        public TransactionManager()
        {
            _transactionRecords = new System.Collections.Generic.List<TransactionRecord>();
        }

        /// <summary>
        /// Initialise the transaction manager by opening the stream in the compound file and loading any transaction records
        /// found into memory.
        /// </summary>
        /// <param name="compoundFile">The compound file created by the WaveStream class</param>
        /// <param name="passwordProtected">whether the Bh file is password protected or if this is transaction file creation is for</param>
        public void Initialise(ICompoundFileWrapper compoundFile, bool passwordProtected)
        {
            _protected = passwordProtected;
            _compoundFile = compoundFile;

            //Create a new stream if this is a new file, otherwise open the transaction stream
            //and load any recorded transactions into the transaction records collection
            if (compoundFile.IsNewFile)
            {
                _stream =  compoundFile.CreateStream(Name);
            }
            else
            {
                if (compoundFile.TryGetStream(Name, out var cfStream))
                {
                    _stream = cfStream;
                    //Save length of the data stream for use in transaction recording
                    _dataFileLength = compoundFile.GetStreamLength("Data");
                }
                else
                {
                    throw new WaveStreamException($"Invalid Selmeria wave stream, the internal '{Name}' stream does not exist");
                }
            }

            LoadTransactionRecords();
        }

        private void LogRecords(System.Collections.Generic.List<TransactionRecord> transactionRecords)
        {
            if (Debugger.IsAttached)
            {
                StringBuilder sb = new StringBuilder();
                foreach (var record in transactionRecords.OrderBy(x=>x.AudioPosition))
                {
                    sb.AppendLine(string.Format("{0},{1}",record.ToString(), record.Source));
                }
            }
        }
        
        /// <summary>
        /// If the transaction manager is not closed correctly then it could be orphaned and the
        /// transaction data stream would be lost.  Call this function at save to ensure that the
        /// just in case any opened transactions are closed.
        /// </summary>
        public void Close(bool passwordProtect = false)
        {
            if (passwordProtect != _protected)
            {
                // The stream is renamed only when the protection setting changes, because the
                // stream name is what records whether the file is protected. The new name is
                // computed directly, since Name still reflects the old setting.
                _compoundFile.RenameStream(Name, passwordProtect ? ProtectedTransactionStreamName : TransactionStreamName);
            }
            // Clearing the cache and setting the length flag means the next AudioLength recomputes
            // from an empty list, giving 0 until records are loaded again.
            _transactionRecords.Clear();
            _updateCachedAudioLength = true;
            _dataFileLength = 0;
            _currentTransaction = null;
        }

        /// <summary>
        /// Load transaction records into the transaction manager
        /// </summary>
        private void LoadTransactionRecords()
        {
            //Read in and validate the transaction records
            if (_stream.Length > 0)
            {
                //Read the buffer from the transaction stream
                var buffer = new byte[_stream.Length];
                // A short read is treated as corruption instead of parsing a partial buffer.
                if (_stream.Read(buffer, 0, buffer.Length) != _stream.Length)
                {
                    throw new WaveStreamException("Failed to read the complete transaction stream, potential file corruption");
                }

                //Parse each transaction record and load into transaction manager memory
                ParseTransactionData(buffer);
            }
        }

        private void ParseTransactionData(byte[] buffer)
        {
            // Split transactions
            string[] transactions = Encoding.ASCII.GetString(buffer, 0, buffer.Length).Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (Debugger.IsAttached)
            {
                StringBuilder sb = new StringBuilder();
                foreach (var s in transactions)
                {
                    sb.AppendLine(s??"");
                }
            }

            // Insert each transaction into Transaction Manager
            foreach (string record in transactions)
            {
                // Create a transaction record from the data 
                TransactionRecord newRecord = CreateTransactionRecord(record);

                // Insert new transaction into Transaction Manager
                if (newRecord != null)
                {
                    InsertTransactionRecord(newRecord);
                }
            }

            ValidateTransactionRecords();
        }

        private void ValidateTransactionRecords()
        {
            //Check audio position and length of transaction records - each transaction record record should
            //match the next transactions audio position and length of previous transaction record should match.
            for (int i = 1; i < _transactionRecords.Count; i++)
            {
                // Records must form one unbroken run in list order: each record starts exactly
                // where the one before it ends, for example 0+100 gives the next a start of 100.
                var audioPosition = _transactionRecords[i].AudioPosition;
                var validateAudioPosition = _transactionRecords[i - 1].AudioPosition + _transactionRecords[i - 1].Length;
                if (audioPosition != validateAudioPosition)
                {
                    throw new WaveStreamException(
                        $"The Audio position '{audioPosition}' of transaction record at index {i} does not " +
                        $"match with the calculated Audio position '{validateAudioPosition}' of the previous transaction record");
                }
            }
        }
        
        /// <summary>
        /// Finds a position in the WAV file which will contain the newly inserted wav
        /// data.  Each WAV file is split into multiple transactions and this function 
        /// will split existing transactions in order to insert new ones whether this is 
        /// at the start/end of an existing transaction or mid way through. 
        /// e.g. New Trans.    2         :3        6
        ///      Existing     [1][2][3]  :[4][5][6][7]
        ///      will result in
        ///      Transactions  [1][2][2]1[3][4][5][6][7]
        ///                           ^ New Transaction
        /// </summary>
        /// <param name="newRecord"></param>
        private void InsertTransactionRecord(TransactionRecord newRecord)
        {
            //Ignore records with no length.
            if (newRecord.Length <= 0)
            {
                return;
            }
            
            //Get the existing transaction record where the insert is to take place
            var existingRecord = FindTransactionRecordForPosition(newRecord.AudioPosition);
            
            // Do we need to do anything at the location?
            if (existingRecord != null)
            {
                // If we are inserting inside an existing transaction, then we need to
                // split the existing transaction ahead of the insert
                if (newRecord.AudioPosition != existingRecord.AudioPosition)
                {
                    // Splitting leaves existingRecord starting exactly at the new record's
                    // position; the front piece is inserted ahead of it as its own record.
                    SplitCurrentRecord(existingRecord, newRecord.AudioPosition - existingRecord.AudioPosition);
                }

                //When we add a delete or an insert record, we need to remove (or replace) the records
                //following the insert position up to the length of the new transaction record.  This is because
                //NAudio will deal with the length of the transaction records in a wav file when creating a sample 
                //provider, so we should ensure that a wav file always has a length that matches the total length
                //of the transactions it contains.

                //ie: consider Foo.W has a 4 second length.
                //      O = insert (adds to total wav length)
                //      X = delete (subtracts from total wav length)
                //position     4s           5s
                //     [0][4][5][6][7]           Existing transactions
                //     [0][4][5][6][7] x - - - - Delete 2 seconds = problem we have a 6 second long file 
                //                               with 3 seconds of silence.
                //     [0][4][5][6]    x - - - - Delete 1s = Remove transaction record 7 to make 2s deleted data
                //     [0][4][5][6]    x x - - - Delete another second
                //     [0][4][5]XXOOOO[6]        (X = Data flagged as deleted O = 4 seconds of inserted data)
                //                               We have deleted 2 seconds and added 4 seconds.
                //The idea with wav files is that we should 'overwrite' any wav data transactions always, but we 
                //need to change the file 'length' whenever we add or remove records
                if (newRecord.TransactionType != TransactionType.Insert)
                {
                    //Insert the new record in the middle of the transaction, removing overwritten records essentially
                    if (newRecord.TransactionType != TransactionType.Delete)
                    {
                        _transactionRecords.Insert(_transactionRecords.IndexOf(existingRecord), newRecord);
                    }

                    // The index is looked up again because a split or the overwrite insert above
                    // has changed positions in the list; for an overwrite, existingRecord now sits
                    // just after the new record, so the covered span starts there.
                    RemoveOverwrittenRecords(_transactionRecords.IndexOf(existingRecord), newRecord.Length);

                    //If this is a delete transaction, then subtract the length of the transaction from all 
                    //subsequent transaction records, as the wav data file shortens by the length of the 
                    //deleted transaction.
                    if (newRecord.TransactionType == TransactionType.Delete)
                    {
                        // Every later record moves back by the deleted length so that audio
                        // positions stay contiguous; the delete record itself is never added to
                        // the list.
                        _transactionRecords.FindAll(x=>x.AudioPosition >= newRecord.AudioPosition)
                            .ForEach(x=>x.AudioPosition-=newRecord.Length);
                    }

                }
                else //Insert
                {
                    //If this is an insert transaction then we need to make space in the file, by moving the audioPosition of remaining 
                    //transaction records forwards to match the new insert length
                    _transactionRecords.FindAll(x => x.AudioPosition >= newRecord.AudioPosition)
                        .ForEach(x => x.AudioPosition += newRecord.Length);
                    _transactionRecords.Insert(_transactionRecords.IndexOf(existingRecord), newRecord);
                    
                }
            }
            else // We are appending to the end of the current transaction list
            {
                //Check that the new record does not go past the end of the audio data
                var lastRecord = _transactionRecords.LastOrDefault();
                if (lastRecord != null)
                {
                    var maxAud = lastRecord.AudioPosition + lastRecord.Length;
                    if (newRecord.AudioPosition > maxAud)
                    {
                        // A record that starts beyond the current end is pulled back to the end,
                        // so no gap in audio positions is left for ValidateTransactionRecords to
                        // reject.
                        newRecord.AudioPosition = lastRecord.AudioPosition + lastRecord.Length;
                    }
                }
                
                //Add the record to the end
                _transactionRecords.Add(newRecord);
            }
            LogRecords(_transactionRecords);
            // Any change to the list must mark the cached length as stale, or AudioLength keeps
            // returning the old total.
            _updateCachedAudioLength = true;
        }

        /// <summary>
        /// Remove any overwritten transactions when inserting a new one.
        /// </summary>
        /// <param name="currentRecordIndex"></param>
        /// <param name="newRecordLength"></param>
        private void RemoveOverwrittenRecords(int currentRecordIndex, long newRecordLength)
        {
            //Remove all overwritten records and, if necessary, shorten the current record
            long totalLength = 0;
            // The loop index is never advanced because each whole record it covers is removed,
            // which shifts the next record into the same index; only the final, partly covered
            // record is trimmed at its front before the loop stops.
            for (int i = currentRecordIndex; i < _transactionRecords.Count; i--, i++)
            {
                var trans = _transactionRecords[i];
                // A record that extends past the remaining length is kept but shortened: with a
                // new length of 5 and records of 2 and 4, the first is removed (total 2) and the
                // second loses 3, leaving 1.
                if (totalLength + trans.Length > newRecordLength)
                {
                    var chop = newRecordLength - totalLength;
                    trans.Length -= chop;
                    trans.FilePosition += chop;
                    trans.AudioPosition += chop;
                    break;
                }

                totalLength += trans.Length;
                _transactionRecords.Remove(trans);
            }
        }

        private void SplitCurrentRecord(TransactionRecord currentRecord, long splitLength)
        {
            //Create a new transaction record that describes the remaining ahead of the insert
            var splitRecord = new TransactionRecord(currentRecord)
                {
                    Length = splitLength 
                };

            //Make the current record smaller to account for this section and be ready for insert
            currentRecord.Length -= splitLength;
            // File and audio positions advance together by the split length, so the remaining
            // piece still maps the same stored bytes to the same output positions.
            currentRecord.FilePosition += splitLength;
            currentRecord.AudioPosition += splitLength;

            //Insert in the list
            _transactionRecords.Insert(_transactionRecords.IndexOf(currentRecord), splitRecord); 
        }

        /// <summary>
        /// Find the transaction record at a given audioPosition.  Null if not found.
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public TransactionRecord FindTransactionRecordForPosition(long position)
        {
            // The start of a record counts as inside it and the end does not, so a position equal
            // to the total length returns null and the new record is appended.
            return _transactionRecords.Find(x=> x.AudioPosition <= position && x.AudioPosition + x.Length > position);
        }
        
        /// <summary>
        /// Create a new transaction record from a string in the format "Data position, 
        /// </summary>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private TransactionRecord CreateTransactionRecord(string transaction)
        {
            TransactionRecord newRecord = null;

            // With RemoveEmptyEntries set, empty fields are dropped, so a line such as "1,,2"
            // counts as two fields and is rejected.
            var split = transaction.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            if (!string.IsNullOrEmpty(transaction))
            {
                // A line has three or four comma-separated fields: file position, audio position,
                // transaction type and an optional length. Any other count rejects the whole
                // stream.
                if (split.Length == 3 || split.Length == 4)
                {
                    //Position in file
                    var filePosition = long.Parse(split[0]);

                    //Position of audio in 'edited output'
                    var audioPosition = long.Parse(split[1]);

                    var transactionType = long.Parse(split[2]);

                    //Get the length of the transaction record
                    long recordLength;
                    if (split.Length == 4)
                    {
                        recordLength = long.Parse(split[3]);
                    }
                    else
                    {
                        // A record with no length field is a transaction that was left open; its
                        // length is taken as everything from its file position to the end of the
                        // data stream, for example 1000 - 800 = 200.
                        recordLength = _dataFileLength - filePosition;
                        // When the stream is writable, the missing length is written out so the
                        // record is complete on the next load.
                        if (_stream.CanWrite)
                        {
                            CloseOpenRecord(recordLength);
                        }
                    }

                    //Use the length in the transaction record where present
                    newRecord = new TransactionRecord(filePosition, audioPosition, recordLength, (TransactionType)transactionType,
                        DataSource.Data);
                }
                else
                {
                    throw new WaveStreamException("Invalid transaction record found cannot parse transaction stream");
                }
            }

            return newRecord;
        }

        /// <summary>
        /// There is no record data associated with the currently open record so update with a new record.
        /// </summary>
        /// <param name="length"></param>
        private void CloseOpenRecord(long length)
        {
            var recordData = $"{length}\n";
            var buffer = Encoding.ASCII.GetBytes(recordData);
            _stream.Write(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Get the number of transaction records
        /// </summary>
        /// <returns></returns>
        public int GetRecordCount()
        {
            return _transactionRecords.Count;
        }

        /// <summary>
        /// Get a transaction record at an index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public TransactionRecord GetTransactionRecord(int index)
        {
            return _transactionRecords[index];
        }

        /// <summary>
        /// Start recording a new transaction - this will write the marker for transaction
        /// start into the transaction stream.
        /// </summary>
        /// <param name="filePosition"></param>
        /// <param name="audioPosition"></param>
        /// <param name="transType"></param>
        public void StartTransaction(long filePosition, long audioPosition, TransactionType transType)
        {
            TransactionOpen = true;
            _currentTransaction = new TransactionRecord(filePosition, audioPosition, 0, transType, DataSource.Data);
            // Opening writes the start of the record to the stream now; the length is written only
            // when the record is closed, so a record left open is read back as a three-field line.
            _currentTransaction.OpenRecord(_stream as System.IO.Stream);
        }

        /// <summary>
        /// Explicitly close a transaction that we are currently in the middle of recording to, rather than rely
        /// upon stopping the transaction from the StopTransaction() method call
        /// </summary>
        public void DiscardTransaction()
        {
            TransactionOpen = false;
            // A discarded transaction never reaches the list, so it has no effect on positions or
            // on AudioLength.
            _currentTransaction.DiscardRecord(_stream as System.IO.Stream);
            _currentTransaction = null;
        }


        /// <summary>
        /// Shows whether transaction is Open or not
        /// </summary>
        public bool TransactionOpen { get; private set; }

        /// <summary>
        /// STOP recording the current transaction - force the transaction record to include information 
        /// on the amount of data it has to allow proper reverse lookup.
        /// </summary>
        public void StopTransaction()
        {
            TransactionOpen = false;
            // The length must be final before CloseRecord writes it, and the record enters the
            // in-memory list only after it has been written to the stream.
            _currentTransaction.CloseRecord(_stream as System.IO.Stream);
            InsertTransactionRecord(_currentTransaction);
            _currentTransaction = null;
        }

        /// <summary>
        /// Increase the length of the current transaction by this amount
        /// </summary>
        /// <param name="audioLength"></param>
        public void IncreaseLength(long audioLength)
        {
            _currentTransaction.Length += audioLength;
        }

        /// <summary>
        /// The total length of all the wav Data Transactions
        /// </summary>
        public long AudioLength => GetAudioLength();

        /// <summary>
        /// Flag to show this stream has been previously initialised with a wave header
        /// </summary>
        public bool IncludesHeader => _includesHeader;

        /// <summary>
        /// Get the Audio Length from the record length of all the transaction records recorded
        /// so float (Intes)
        /// </summary>
        /// <returns></returns>
        private long GetAudioLength()
        {
            long currentTransactionLength = 0;

            //Only update the cached length if the transaction manager data has changed
            if (_updateCachedAudioLength)
            {
                // The cached total is the sum of record lengths; delete records are never kept in
                // the list, so deletions are already reflected in it.
                _cachedAudioLength = 0;
                _transactionRecords.ForEach(x=>_cachedAudioLength+=x.Length);
                _updateCachedAudioLength = false;
            }

            //add the temporary length of any open transaction
            if (_currentTransaction != null)
            {
                // An open overwrite adds only the part that runs past the current end: at position
                // 80 with length 30 over a total of 100, it adds 10.
                if (_currentTransaction.TransactionType == TransactionType.Overwrite && 
                    _currentTransaction.AudioPosition + _currentTransaction.Length > _cachedAudioLength)
                {
                    currentTransactionLength += _currentTransaction.AudioPosition + _currentTransaction.Length - _cachedAudioLength;
                }
                else if(_currentTransaction.TransactionType == TransactionType.Insert)
                {
                    // An open delete adds nothing here, because its length is subtracted only when
                    // the record is inserted at stop.
                    currentTransactionLength += _currentTransaction.Length;
                }
            }

            //Combine the Audio Length output (no need to worry about the delete transaction as it is take
            //into account where delete records are added to the position of existing transaction records
            return _cachedAudioLength + currentTransactionLength;
        }

        /// <summary>
        /// Add a clip transaction
        /// </summary>
        /// <param name="filePosition">Original file position</param>
        /// <param name="startPosition">Clip start position sample alignment</param>
        /// <param name="endPosition">Clip end position sample alignment</param>
        public void Clip(int filePosition, int startPosition, int endPosition)
        {
            var transaction = new TransactionRecord(filePosition, startPosition, 0, TransactionType.Delete, DataSource.Data);
            transaction.OpenRecord(_stream as System.IO.Stream);
            // The record is opened with length 0 and given its real length before closing, so the
            // closed line records the clipped span, for example 500 - 200 = 300.
            transaction.Length = endPosition - startPosition;
            transaction.CloseRecord(_stream as System.IO.Stream);
            InsertTransactionRecord(transaction);
        }

        /// <summary>
        /// Add a wavform with a fixed length for "header" alignment
        /// </summary>
        /// <param name="waveLength"> Length of wave data to skip </param>
        public void AddWaveHeader(long waveLength)
        {
            _includesHeader = true;
            // The header record is an insert at position 0, so every existing record shifts
            // forward by the header length. It uses the Wave source and is never written to the
            // stream.
            var transaction = new TransactionRecord(0, 0, waveLength, TransactionType.Insert, DataSource.Wave);
            InsertTransactionRecord(transaction);
        }

        /// <summary>
        /// Add a wave data transaction with a fixed length for RIFF wave data
        /// </summary>
        public void AddWaveRecord(long filePosition, long audioPosition, long length)
        {
            // Wave records exist only in memory: an overwrite that replaces the span it covers but
            // is never written to the transaction stream.
            var transaction = new TransactionRecord(filePosition, audioPosition, length, TransactionType.Overwrite, DataSource.Wave);
            InsertTransactionRecord(transaction);
        }
    }
}
