// Part of the AvalonEdit stand-in (see TextEditor.cs): the view, renderers, highlighting, search
// and printing that MTextEditor calls. Highlighting and drawing do nothing; search really searches.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.Rendering
{
    public enum KnownLayer { Background, Selection }

    public enum VisualYPosition { LineTop }

    public interface IBackgroundRenderer
    {
        KnownLayer Layer { get; }

        void Draw(TextView textView, DrawingContext drawingContext);
    }

    public class TextView
    {
        private readonly TextArea _textArea;
        private readonly TextDocument _document;

        public TextView(TextArea textArea, TextDocument document)
        {
            _textArea = textArea;
            _document = document;
        }

        /// <summary>
        /// Kept for the owner; the stand-in draws none of them.
        /// </summary>
        public IList<IBackgroundRenderer> BackgroundRenderers { get; } = new List<IBackgroundRenderer>();

        public bool VisualLinesValid => true;

        public double ActualWidth => _textArea.ActualWidth;

        public void EnsureVisualLines() => _textArea.UpdateLayout();

        public void InvalidateLayer(KnownLayer layer)
        {
        }

        /// <summary>
        /// Position of the character in the whole text, scroll offsets included.
        /// </summary>
        public Point GetVisualPosition(TextViewPosition position, VisualYPosition yPosition)
        {
            Rect rect = _textArea.GetRectFromCharacterIndex(_document.GetOffset(position.Location));
            return new Point(rect.X + _textArea.HorizontalOffset, rect.Top + _textArea.VerticalOffset);
        }
    }

    public static class BackgroundGeometryBuilder
    {
        public static IEnumerable<Rect> GetRectsForSegment(TextView textView, TextSegment segment) => Enumerable.Empty<Rect>();
    }
}

namespace ICSharpCode.AvalonEdit.Highlighting
{
    public interface IHighlightingDefinition
    {
    }

    /// <summary>
    /// Holds no definitions: every extension gets plain text.
    /// </summary>
    public class HighlightingManager
    {
        public static HighlightingManager Instance { get; } = new HighlightingManager();

        public IHighlightingDefinition GetDefinitionByExtension(string extension) => null;
    }
}

namespace ICSharpCode.AvalonEdit.Search
{
    public enum SearchMode { Normal }

    public interface ISearchResult
    {
        int Offset { get; }

        int Length { get; }
    }

    public interface ISearchStrategy
    {
        IEnumerable<ISearchResult> FindAll(TextDocument document, int offset, int length);
    }

    public static class SearchStrategyFactory
    {
        public static ISearchStrategy Create(string searchPattern, bool ignoreCase, bool matchWholeWords, SearchMode mode)
            => new NormalSearchStrategy(searchPattern, ignoreCase, matchWholeWords);

        private class NormalSearchStrategy : ISearchStrategy
        {
            private readonly string _pattern;
            private readonly StringComparison _comparison;
            private readonly bool _matchWholeWords;

            public NormalSearchStrategy(string pattern, bool ignoreCase, bool matchWholeWords)
            {
                _pattern = pattern;
                _comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
                _matchWholeWords = matchWholeWords;
            }

            /// <summary>
            /// Every match inside the range, without overlaps; a whole word has no letter, digit
            /// or '_' right before or after it.
            /// </summary>
            public IEnumerable<ISearchResult> FindAll(TextDocument document, int offset, int length)
            {
                string text = document.Text;
                int end = offset + length;
                int position = offset;
                while (position + _pattern.Length <= end)
                {
                    int found = text.IndexOf(_pattern, position, end - position, _comparison);
                    if (found < 0)
                        yield break;

                    if (!_matchWholeWords || (!IsWordChar(text, found - 1) && !IsWordChar(text, found + _pattern.Length)))
                    {
                        yield return new SearchResult(found, _pattern.Length);
                        position = found + _pattern.Length;
                    }
                    else
                    {
                        position = found + 1;
                    }
                }
            }

            private static bool IsWordChar(string text, int index)
                => index >= 0 && index < text.Length && (char.IsLetterOrDigit(text[index]) || text[index] == '_');
        }

        private class SearchResult : ISearchResult
        {
            public SearchResult(int offset, int length)
            {
                Offset = offset;
                Length = length;
            }

            public int Offset { get; }

            public int Length { get; }
        }
    }
}

namespace ICSharpCode.AvalonEdit.Utils
{
    public static class DocumentPrinter
    {
        public static FlowDocument CreateFlowDocumentForEditor(TextEditor editor)
            => new FlowDocument(new Paragraph(new Run(editor.Text)));
    }
}
