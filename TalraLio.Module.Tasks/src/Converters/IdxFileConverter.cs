/*
 * Turns an IDX XML string into a karaoke timeline: a list of timed words and the full rendered
 * text. First, each WRD under /BODY/RECOGNITION is read into a map from Id to start and end time.
 * Then each child of /BODY/RENDERING is walked in order. A REF gives one word timed by its WRD_Id.
 * A TRN gives one word whose text is its OUT, spanning from its first REF's start to its last
 * REF's end. An SPC adds a space.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using TalraLio.Module.Tasks.Models;

namespace TalraLio.Module.Tasks.Converters
{
    internal class IdxFileConverter : IIdxFileConverter
    {
        public KaraokeTimeline ConvertToKaraokeTimeline(string idxXml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(idxXml);

            var transcriptionText = new StringBuilder();

            XmlNode dictation = doc.SelectSingleNode("/BODY/RENDERING");

            XmlNodeList wordsList = doc.SelectSingleNode("/BODY/RECOGNITION").SelectNodes(".//WRD");

            var decodedWords = new Dictionary<int, KaraokeWord>();
            var karaokeWords = new List<KaraokeWord>();

            foreach (XmlNode wordNode in wordsList)
            {
                // Invariant culture makes the number parsing the same on every machine. A repeated
                // Id throws from Dictionary.Add.
                var id = int.Parse(wordNode.Attributes["Id"].Value, CultureInfo.InvariantCulture.NumberFormat);
                decodedWords.Add(id, new KaraokeWord
                {
                    Id = id,
                    Start = double.Parse(wordNode.Attributes["Start"].Value, CultureInfo.InvariantCulture.NumberFormat),
                    End = double.Parse(wordNode.Attributes["End"].Value, CultureInfo.InvariantCulture.NumberFormat)
                });
            }

            foreach (XmlNode element in dictation.ChildNodes)
            {
                KaraokeWord karaokeWord = null;
                switch (element.LocalName.ToUpperInvariant())
                {
                    case "REF":
                    {
                        // A WRD_Id with no matching WRD throws KeyNotFoundException on the lookup
                        // below.
                        var wordId = int.Parse(element.Attributes["WRD_Id"].Value);
                        karaokeWord ??= new KaraokeWord
                        {
                            Id = GetRefId(element),
                            Content = element.InnerText,
                            Start = decodedWords[wordId].Start,
                            End = decodedWords[wordId].End
                        };
                        break;
                    }

                    case "TRN":
                    {
                        // REF[1] and REF[last()] are the first and last REF under the TRN. For
                        // example, REFs with WRD_Id 4, 5 and 6 give a word with Id 4, the Start of
                        // word 4 and the End of word 6.
                        var firstRef = element.SelectSingleNode(".//REF[1]");
                        var firstRefId = GetRefId(firstRef);
                        var lastRefId = GetRefId(element.SelectSingleNode(".//REF[last()]"));

                        karaokeWord = new KaraokeWord
                        {
                            Id = firstRefId,
                            Content = element.SelectSingleNode(".//OUT")?.InnerText
                        };

                        karaokeWord.Start = decodedWords[firstRefId].Start;
                        karaokeWord.End = decodedWords[lastRefId].End;

                        var firstRefText = firstRef.InnerText;
                        // When the first REF's text starts with a new-paragraph command, a blank
                        // line is added to the text before the word's content; a new-line command
                        // adds a single line break.
                        if (firstRefText.StartsWith("\\new-paragraph"))
                        {
                            transcriptionText.Append("\n\n");
                        }
                        else if (firstRefText.StartsWith("\\new-line"))
                        {
                            transcriptionText.Append("\n");
                        }

                        break;
                    }

                    case "SPC":
                        transcriptionText.Append(" ");
                        break;

                }

                // Words with null or empty content, such as a TRN without an OUT child, are left
                // out of both the word list and the text.
                if (!string.IsNullOrEmpty(karaokeWord?.Content))
                {
                    karaokeWords.Add(karaokeWord);
                    transcriptionText.Append(karaokeWord.Content);
                }
            }

            return new KaraokeTimeline
            {
                Words = karaokeWords,
                RenderedText = transcriptionText.ToString()
            };
        }

        private static int GetRefId(XmlNode refNode)
        {
            return int.Parse(refNode.Attributes["WRD_Id"].Value, CultureInfo.InvariantCulture.NumberFormat);
        }
    }
}
