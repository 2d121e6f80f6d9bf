/*
 * Appends a given number of platform line breaks to a StringBuilder; zero or negative amounts
 * append nothing.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    [ExcludeFromCodeCoverage]
    public static class StringBuilderExtensions
    {
        public static void NewLines(this StringBuilder builder, int amount = 1)
        {
            for (var i = 0; i < amount; i++)
            {
                builder.Append(System.Environment.NewLine);
            }
        }
    }
}
