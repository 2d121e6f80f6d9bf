/*
 * Checks which login page language is picked for a numeric locale id, and the JSON serializer's
 * output format. The theory cases cover an exact culture match, a fallback to the first supported
 * language with the same prefix, and the default when nothing matches.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.Oidc;
using TalraLio.Client.Oidc.Serialization;
using Xunit;

namespace TalraLio.Oidc.Tests
{
    public class LanguageAndSerializerTests
    {
        [Theory]
        [InlineData(1031, "de-DE")] // exact
        [InlineData(2057, "en-GB")] // exact beats the earlier US English
        [InlineData(3081, "en-US")] // en-AU: first language sharing "en"
        [InlineData(2060, "fr-FR")] // fr-BE: first language sharing "fr"
        [InlineData(1041, "en-US")] // Japanese: not supported, default
        public void Login_page_language_follows_locale(int locale, string code)
        {
            Assert.Equal(code, new LanguageHelper().GetBestMatch(locale).Code);
        }

        [Fact]
        public void Serializer_writes_camel_case_milliseconds_and_skips_nulls()
        {
            var serializer = new JsonSerializer();

            var json = serializer.Serialize(new Sample { Wait = TimeSpan.FromSeconds(1.5), Keys = new Dictionary<string, int> { ["KeyA"] = 1 } });

            // The TimeSpan is written as milliseconds (1.5 s gives 1500.0). Property names are
            // camel-cased while dictionary keys keep their case, and the null Note is left out.
            Assert.Equal("{\"wait\":1500.0,\"keys\":{\"KeyA\":1}}", json);
            Assert.Equal(TimeSpan.FromSeconds(1.5), serializer.Deserialize<Sample>(json).Wait);
            // A null object is rejected with ArgumentNullException instead of being written as
            // JSON null.
            Assert.Throws<ArgumentNullException>(() => serializer.Serialize(null));
        }

        public class Sample
        {
            public TimeSpan Wait { get; set; }
            public string Note { get; set; }
            public Dictionary<string, int> Keys { get; set; }
        }
    }
}
