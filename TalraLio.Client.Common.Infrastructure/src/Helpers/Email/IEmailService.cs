/*
 * Composes an email from a subject line and a body text.
 */
namespace TalraLio.Client.Common.Infrastructure.Helpers.Email
{
    public interface IEmailService
    {
        void CreateEmail(string subject, string body);
    }
}
