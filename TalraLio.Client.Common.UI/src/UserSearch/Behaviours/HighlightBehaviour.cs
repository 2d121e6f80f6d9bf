/*
 * A behaviour for a TextBlock that recolours and reweights the parts of its text that match a
 * search term taken from the TextBlock's Tag. It highlights once when attached and again whenever
 * a binding updates the Text property, which requires that binding to raise TargetUpdated.
 * FindMatchingPhrases walks the inline runs and collects each match as a TextRange together with
 * its index in the whole text. HighlightBehaviourMode then decides which matches get FontColor and
 * FontWeight: only the first, all of them, or only those at the start of the text or just after
 * its last space.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace TalraLio.Client.Common.UI.UserSearch.Behaviours
{
    public class HighlightBehaviour : Behavior<TextBlock>
    {
        /// <summary>
        /// Kept so that OnDetaching removes the same handler that OnAttached added.
        /// </summary>
        private EventHandler<DataTransferEventArgs> _targetUpdatedHandler;

        /// <summary>
        /// The font colour of the highlighted characters
        /// </summary>
        public Brush FontColor { get; set; }

        /// <summary>
        /// The font weight of the highlighted characters.
        /// </summary>
        public FontWeight FontWeight { get; set; }       

        /// <summary>
        /// The Highlight Behaviour to implement.
        /// </summary>
        public HighlightBehaviourMode HighlightBehaviourMode { get; set; }

        protected override void OnAttached()
        {
            base.OnAttached();

            _targetUpdatedHandler = TextBlockBindingUpdated;
            Binding.AddTargetUpdatedHandler(AssociatedObject, _targetUpdatedHandler);

            // Covers text that is already present at attach time, before any binding update
            // arrives.
            HighlightText(AssociatedObject);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            Binding.RemoveTargetUpdatedHandler(AssociatedObject, _targetUpdatedHandler);
        }

        /// <summary>
        /// Highlights the searchTerm in the textBlock
        /// 
        /// Find a Run within the string specified
        /// For each Run start searching for instances of the searchTerm.
        /// If a searchTerm is found get TextPointer position of the searchTerm-1
        /// Create a TextRange from positions of searchTerm length.
        /// </summary>
        public void HighlightText(TextBlock textBlock, string searchTerm)
        {
            if (!string.IsNullOrEmpty(searchTerm) && textBlock != null)
            {
                // Index of the last space in the whole text, or -1 when there is none; in that
                // case SpaceSplit accepts only a match at index 0.
                var spaceIndex = textBlock.Text.LastIndexOf(' ');

                var matchingRanges = FindMatchingPhrases(textBlock, searchTerm);

                // Any other mode value highlights nothing.
                switch (HighlightBehaviourMode)
                {
                    case HighlightBehaviourMode.Single:
                        SingleTextHighlighter(matchingRanges);
                        break;
                    case HighlightBehaviourMode.Multiple:
                        MultipleTextHighlighter(matchingRanges);
                        break;
                    case HighlightBehaviourMode.SpaceSplit:
                        SpaceSeperatorTextHighlight(matchingRanges, spaceIndex);
                        break;
                }
            }
        }

        private void SingleTextHighlighter(IEnumerable<RangeWithPosition> ranges)
        {
            // The ranges come from the list built by FindMatchingPhrases, so First is the earliest
            // match in document order.
            if (ranges.Any())
            {
                ranges.First().Range.ApplyPropertyValue(TextElement.ForegroundProperty, FontColor);
                ranges.First().Range.ApplyPropertyValue(TextElement.FontWeightProperty, FontWeight);
            }
        }

        private void MultipleTextHighlighter(IEnumerable<RangeWithPosition> ranges)
        {
            foreach (var rangeWithPosition in ranges)
            {
                rangeWithPosition.Range.ApplyPropertyValue(TextElement.ForegroundProperty, FontColor);
                rangeWithPosition.Range.ApplyPropertyValue(TextElement.FontWeightProperty, FontWeight);
            }
        }

        private void SpaceSeperatorTextHighlight(IEnumerable<RangeWithPosition> ranges, int spaceIndex)
        {
            foreach (var rangeWithPosition in ranges)
            {
                // For example, in "red cart" with the term "car", the last space is at 3 and the
                // match at 4 = 3 + 1 is highlighted; a match in the middle of a word is not.
                if (rangeWithPosition.Position == 0 ||
                    rangeWithPosition.Position == spaceIndex + 1)
                {
                    rangeWithPosition.Range.ApplyPropertyValue(TextElement.ForegroundProperty, FontColor);
                    rangeWithPosition.Range.ApplyPropertyValue(TextElement.FontWeightProperty, FontWeight);
                }
            }
        }

        private void TextBlockBindingUpdated(object sender, DataTransferEventArgs e)
        {
            var targetTextBlock = e.TargetObject as TextBlock;

            // Only updates to Text trigger a new highlighting pass; other bound properties are
            // ignored.
            if (e.Property.Name == "Text")
            {
                HighlightText(targetTextBlock);
            }
        }

        private void HighlightText(TextBlock textBlock)
        {
            if (textBlock != null)
            {
                // Tag carries the search term; a Tag that is empty or not a string means no
                // highlighting.
                var searchTerm = textBlock.Tag as string;

                if (!string.IsNullOrEmpty(searchTerm))
                {
                    HighlightText(textBlock, searchTerm);
                }
            }
        }

        private IEnumerable<RangeWithPosition> FindMatchingPhrases(TextBlock textBlock, string searchTerm)
        {
            List<RangeWithPosition> rangeWithPositions = new List<RangeWithPosition>();

            var navigator = textBlock.ContentStart;
            var prevPosition = 0;

            // Each pass searches from the end of the previous match, so matches never overlap, and
            // the loop stops at the first pass that finds nothing.
            while (navigator != null)
            {
                var result = FindPhrase(navigator, searchTerm);
                if (result != null)
                {
                    //match within textblock and not just run
                    prevPosition = textBlock.Text.IndexOf(searchTerm, prevPosition, System.StringComparison.CurrentCultureIgnoreCase);

                    // The position comes from a string search that starts one past the previous
                    // position: in "sam and sam" with the term "sam", the first match is at 0, the
                    // next search starts at 1 and finds 8. This search compares with the current
                    // culture, while FindPhrase uses the invariant culture.
                    rangeWithPositions.Add(new RangeWithPosition {Range = result, Position = prevPosition});

                    prevPosition++;
                    navigator = result.End;
                }
                else
                {
                    navigator = null;
                }
            }

            return rangeWithPositions;
        }

        private TextRange FindPhrase(TextPointer position, string searchTerm)
        {
            while (position != null)
            {
                // Only text content is searched and element boundaries are stepped over; because
                // each search covers the text of a single run, a match can't span two runs.
                if (position.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text)
                {
                    var textPosition = position.GetTextInRun(LogicalDirection.Forward).IndexOf(searchTerm,
                        System.StringComparison.
                            InvariantCultureIgnoreCase);

                    if (textPosition >= 0)
                    {
                        // Offsets are counted from the start of the run, so start and end bracket
                        // exactly the matched characters.
                        var start = position.GetPositionAtOffset(textPosition);
                        var end = start.GetPositionAtOffset(searchTerm.Length);

                        return new TextRange(start, end);
                    }
                }
                position = position.GetNextContextPosition(LogicalDirection.Forward);
            }
            return null;
        }

        /// <summary>
        /// Pairs a match's TextRange with its character index in TextBlock.Text, which SpaceSplit
        /// compares against the index of the last space.
        /// </summary>
        private class RangeWithPosition
        {
            public TextRange Range { get; set; }

            public int Position { get; set; }
        }
    }
}
