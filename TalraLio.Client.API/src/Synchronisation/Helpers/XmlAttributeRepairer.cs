/*
 * Removes one attribute from a line of an XML message. The line and column come from the caller,
 * for example from a duplicate-attribute parse error. The message is split on '\n', the target
 * line is edited, and the lines are joined back together.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Client.API.Synchronisation.Helpers
{
    internal class XmlAttributeRepairer : IXmlAttributeRepairer
    {
        /// <summary>
        /// Both lineNumber and position count from 1. A lineNumber outside the line range makes the
        /// array index throw.
        /// </summary>
        public string RemoveDuplicateAttributeAt(string message, int lineNumber, int position)
        {
            // Splitting only on '\n' leaves any '\r' at the end of each line.
            string[] lines = message.Split(new char[] { '\n' });
            
            lines[lineNumber - 1] = RemoveAttribute(lines[lineNumber - 1], position);

            message = RebuildMessage(lines);

            return message;
        }

        private string RemoveAttribute(string node, int position)
        {
            char[] characters = node.ToCharArray();
            int quoteCount = 0;

            // Example: in "<a x='1' x='2'/>" at position 10, the quotes found at indices 11 and 13
            // lead to removing "x='2'", which gives "<a x='1' />". Only single quotes are counted.
            for (int i = position - 1; i < characters.Length; i++)
            {
                if (characters[i] == '\'')
                {
                    quoteCount++;
                    if (quoteCount == 2)
                    {
                        node = node.Remove(position - 1, (i - position + 2));
                        break;
                    }
                }
            }
            // When fewer than two single quotes follow the position, the line is returned
            // unchanged.
            return node;
        }

        private string RebuildMessage(string[] lines)
        {
            string result = "";

            foreach (var item in lines)
            {
                result += item + "\n";
            }
            // TrimEnd drops every trailing '\n', including ones in the original message. For
            // example, "a\n" comes back as "a".
            result = result.TrimEnd(new[] { '\n' });

            return result;
        }
    }
}
