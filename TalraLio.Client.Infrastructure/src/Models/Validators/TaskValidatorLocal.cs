namespace TalraLio.Client.Infrastructure.Models.Validators
{
}
