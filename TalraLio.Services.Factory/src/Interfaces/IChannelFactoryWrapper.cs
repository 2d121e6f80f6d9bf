/*
 * Puts WCF channel creation behind one method, so callers get a TService channel through this
 * interface rather than through a concrete channel factory.
 */
using System.Collections.Concurrent;
using System.ServiceModel;
using TalraLio.Core;
using TalraLio.Core.Credentials;
using TalraLio.Services.Common.Interfaces;
using TalraLio.Services.Common.ServiceModel;
using TalraLio.Services.Factory.Helpers;

namespace TalraLio.Services.Factory.Interfaces
{
	public interface IChannelFactoryWrapper<TService>
		where TService : class
	{
		TService CreateChannel();
	}
}
