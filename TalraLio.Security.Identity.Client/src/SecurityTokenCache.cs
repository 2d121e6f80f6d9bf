/*
 * Holds a single security token together with an invalidation flag. IsValidToken reports the token
 * usable while it is set, not invalidated and not past its ValidTo. Setting Token clears the flag
 * and raises TokenUpdated. The static Instance is one cache shared by every caller that takes the
 * default.
 */
using System;
using System.IdentityModel.Tokens;

namespace TalraLio.Security.Identity.Client
{
	public interface ISecurityTokenCache
	{
		SecurityToken Token { get; set; }
		event EventHandler TokenUpdated;

		bool IsValidToken();
		void InvalidateToken();
	}

	public interface IDateTimeWrapper
	{
		DateTime Now { get; }
		DateTime UtcNow { get; }
		DateTime ToLocalTime(DateTime dateTime);
		DateTime ToUniversalTime(DateTime dateTime);
	}

	public class SecurityTokenCache : ISecurityTokenCache
	{
		private static readonly SecurityTokenCache _instance = new SecurityTokenCache();
		
		private readonly IDateTimeWrapper _dateTimeWrapper;
		private SecurityToken _token;
		private bool _tokenInvalidated;

		public event EventHandler TokenUpdated;

		public static SecurityTokenCache Instance
		{
			get { return _instance; }
		}
		
		public SecurityTokenCache() : this(new DateTimeWrapper())
		{
		}

		/// <summary>
		/// The clock is injected, so expiry checks can run against a clock other than the system
		/// one.
		/// </summary>
		public SecurityTokenCache(IDateTimeWrapper dateTimeWrapper)
		{
			if (dateTimeWrapper == null)
			{
				throw new ArgumentNullException("dateTimeWrapper");
			}

			_dateTimeWrapper = dateTimeWrapper;
			_tokenInvalidated = false;
		}

		public SecurityToken Token
		{
			get
			{
				return _token;
			}
			set
			{
				_token = value;
				_tokenInvalidated = false;

				if (TokenUpdated != null)
				{
					// Handlers receive this cache as the sender and null as the event arguments.
					TokenUpdated(this, null);
				}
			}
		}

		public bool IsValidToken()
		{
			if (_token == null || _tokenInvalidated)
			{
				return false;
			}

			return _dateTimeWrapper.UtcNow <= _token.ValidTo.ToUniversalTime();
		}

		public void InvalidateToken()
		{
			_tokenInvalidated = true;
		}
	}
}
