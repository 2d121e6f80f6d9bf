using System;
using System.Collections.Generic;
using TalraLio.Api.Sync.Contracts.Sync;
using TalraLio.Client.API.Logging;

namespace TalraLio.Client.API.Synchronisation
{
	/// <summary>
	/// Buffer that ensures messages are delivered in order by their ID
	/// </summary>
	internal class OrderedMessageBuffer : IOrderedMessageBuffer
	{
		/// <summary>
		/// Keyed and ordered by message ID, so out-of-order arrivals wait here until every lower ID
		/// has been taken.
		/// </summary>
		private readonly SortedDictionary<ulong, SyncMessage> _buffer = new SortedDictionary<ulong, SyncMessage>();
		
		private ulong _nextMessageId = 0;
		private readonly object _lock = new object();
		private readonly ILogger _logger;

		/// <summary>
		/// Creates a new ordered message buffer
		/// </summary>
		/// <param name="logger">Logger for operation logging</param>
		public OrderedMessageBuffer(ILogger logger) : this(logger, 0)
		{
		}

		/// <summary>
		/// Creates a new ordered message buffer with an initial starting ID
		/// </summary>
		/// <param name="logger">Logger for operation logging</param>
		/// <param name="startingMessageId">Initial message ID to start from</param>
		internal OrderedMessageBuffer(ILogger logger, ulong startingMessageId)
		{
			var contextLogger = logger?.ForContext(typeof(OrderedMessageBuffer));
			_logger = contextLogger ?? throw new ArgumentNullException(nameof(logger));
			_nextMessageId = startingMessageId;
		}

		/// <summary>
		/// Adds a message to the buffer
		/// </summary>
		/// <param name="message">Message to add</param>
		public void Add(SyncMessage message)
		{
			if (message == null) throw new ArgumentNullException(nameof(message));

			lock (_lock)
			{
				_logger.Debug($"Adding message with ID: {message.Id}, expecting next ID: {_nextMessageId}, buffer count: {_buffer.Count}");

				// Check for duplicate or old messages
				if (IsLessThan(message.Id, _nextMessageId))
				{
					_logger.Warn($"Received message with ID {message.Id} which is less than expected next ID {_nextMessageId}. Message will be ignored.");
					return;
				}

				// A future ID is still stored. It stays in the buffer until every ID before it has
				// been taken.
				if (message.Id != _nextMessageId)
				{
					// For example, expected 4 and received 7 gives a gap of 3.
					var gap = GetGap(message.Id, _nextMessageId);
					_logger.Warn($"Received out-of-order message with ID {message.Id}, expected next ID: {_nextMessageId}. Gap of {gap} messages. Message buffered.");
				}

				// A message with this ID already buffered but not yet taken is a duplicate.
				if (_buffer.ContainsKey(message.Id))
				{
					_logger.Warn($"Received duplicate message with ID {message.Id} which is already buffered. Message will be ignored.");
					return;
				}
				_buffer.Add(message.Id, message);
			}
		}

		/// <summary>
		/// Gets the current number of messages in the buffer
		/// </summary>
		public int Count
		{
			get
			{
				lock (_lock)
				{
					return _buffer.Count;
				}
			}
		}

		/// <summary>
		/// Attempts to retrieve the next message if available
		/// </summary>
		/// <param name="message">The next message if available</param>
		/// <returns>True if a message was retrieved, false otherwise</returns>
		public bool TryTakeNext(out SyncMessage message)
		{
			lock (_lock)
			{
				// Only the exact expected ID is released. Later buffered messages stay put even
				// when the next one is missing.
				if (_buffer.TryGetValue(_nextMessageId, out message))
				{
					_buffer.Remove(_nextMessageId);
					_logger.Debug($"Taking message with ID: {_nextMessageId}, new expected next ID: {_nextMessageId + 1}, remaining buffer count: {_buffer.Count}");
					// The ID advances only after a successful take, so a gap stalls delivery until
					// the missing message arrives.
					_nextMessageId++;
					return true;
				}

				// No sequential message available yet - don't peek at other messages
				// to prevent processing out of order. Just wait for the next expected ID.
				return false;
			}
		}

		/// <summary>
		/// Resets the buffer state, clearing all messages and resetting the next expected ID
		/// </summary>
		public void Reset()
		{
			lock (_lock)
			{
				var clearedCount = _buffer.Count;
				_buffer.Clear();
				// Always returns to 0, even when the buffer was built with a different starting
				// ID.
				_nextMessageId = 0;
				_logger.Info($"Buffer reset. Cleared {clearedCount} messages, next expected ID reset to {_nextMessageId}");
			}
		}

		/// <summary>
		/// Compares two message IDs, allowing for wrap-around of the ID sequence
		/// </summary>
		/// <param name="a">First message ID</param>
		/// <param name="b">Second message ID</param>
		/// <returns>True if a is less than b</returns>
		private static bool IsLessThan(ulong a, ulong b) => (long)(a - b) < 0;

		/// <summary>
		/// Calculates the gap between two message IDs
		/// </summary>
		/// <param name="a">Received message ID</param>
		/// <param name="b">Expected message ID</param>
		/// <returns>Difference between IDs, allowing for wrap-around</returns>
		private static ulong GetGap(ulong a, ulong b) => a >= b ? a - b : (ulong.MaxValue - b + 1) + a;
	}
}
