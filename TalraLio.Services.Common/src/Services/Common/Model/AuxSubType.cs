/*
 * Lists auxiliary subtypes with implicit values, from Unknown 0 through EmailAttachment 3.
 */
namespace TalraLio.Services.Common.Model
{
	public enum AuxSubType
	{
        Unknown,

        Email,

        EmailBody,

        EmailAttachment
	}
}
