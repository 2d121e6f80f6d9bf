/*
 * Exception that carries an AuthenticateResult code instead of a message, and keeps that code
 * through ISerializable serialization: GetObjectData writes it under the key "Result" and the
 * protected constructor reads it back.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace TalraLio.Core
{
	[Serializable]
	[KnownType(typeof(AuthenticateResult))]
	public class AuthenticateException : Exception
	{
		public AuthenticateResult Result { get; private set; }

		public AuthenticateException(AuthenticateResult result) : this(result, null)
		{
		}

		public AuthenticateException(AuthenticateResult result, Exception innerException) : base(null, innerException)
		{
			Result = result;
		}

		// This constructor is needed for serialization.
		protected AuthenticateException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// The value stored by GetObjectData is read back as an Int32 and cast, so the key name
			// must match and AuthenticateResult must convert to int.
			Result = (AuthenticateResult)info.GetInt32("Result");
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Result", Result);
			base.GetObjectData(info, context);
		}
	}
}
