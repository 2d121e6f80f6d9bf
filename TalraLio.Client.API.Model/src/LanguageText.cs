/*
 * Pairs a Guid with one piece of text.
 */
using System;

namespace TalraLio.Client.API.Model
{
    public class LanguageText
    {
        public Guid Id { get; set; }
        public string Text { get; set; }
    }
}
