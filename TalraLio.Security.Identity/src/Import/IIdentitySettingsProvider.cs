/*
 * Builds an IdentitySettingsModel from the XML content of a stream.
 */
using System.IO;
using TalraLio.Security.Identity.Wrappers;

namespace TalraLio.Security.Identity.Import
{
    public interface IIdentitySettingsProvider
    {
        IdentitySettingsModel GetIdentitySettingsModel(Stream xmlStream);
    }
}
