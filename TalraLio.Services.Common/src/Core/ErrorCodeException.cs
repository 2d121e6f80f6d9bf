/*
 * Exception carrying a BhErrorCode and an optional event id; ErrorCode is fixed at construction,
 * while EventId stays 0 unless the three-argument constructor or its setter supplies one.
 */
using System;

namespace TalraLio.Core
{
	public class ErrorCodeException : Exception
	{
		public BhErrorCode ErrorCode { get; private set; }

		public int EventId { get; set; }

		public ErrorCodeException(BhErrorCode errorCode) : base()
		{
			this.ErrorCode = errorCode;
		}

		public ErrorCodeException(BhErrorCode errorCode, string message) : base(message)
		{
			this.ErrorCode = errorCode;
		}

		public ErrorCodeException(BhErrorCode errorCode, string message, int eventId) : base(message)
		{
			this.ErrorCode = errorCode;
			this.EventId = eventId;
		}
	}
}
