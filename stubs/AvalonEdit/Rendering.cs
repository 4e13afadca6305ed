// Part of the AvalonEdit stand-in (see TextEditor.cs): the view, renderers, highlighting, search
// and printing that MTextEditor calls. Highlighting does nothing; the background renderers are drawn
// over the text area, and search really searches.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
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

    /// <summary>
    /// A layer lying over the text area, the same size, that draws the background renderers in
    /// the text area's coordinates and lets the mouse through.
    /// </summary>
    public class TextView : FrameworkElement
    {
        private readonly TextArea _textArea;
        private readonly TextDocument _document;

        public TextView(TextArea textArea, TextDocument document)
        {
            _textArea = textArea;
            _document = document;
            IsHitTestVisible = false;
            ClipToBounds = true;
            var renderers = new ObservableCollection<IBackgroundRenderer>();
            renderers.CollectionChanged += (s, e) => InvalidateVisual();
            BackgroundRenderers = renderers;
            textArea.AddHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler((s, e) => InvalidateVisual()), true);
        }

        /// <summary>
        /// Redrawn when one is added or removed, on InvalidateLayer and on scrolling.
        /// </summary>
        public IList<IBackgroundRenderer> BackgroundRenderers { get; }

        public bool VisualLinesValid => true;

        public void EnsureVisualLines() => _textArea.UpdateLayout();

        public void InvalidateLayer(KnownLayer layer) => InvalidateVisual();

        protected override void OnRender(DrawingContext drawingContext)
        {
            foreach (IBackgroundRenderer renderer in BackgroundRenderers)
                renderer.Draw(this, drawingContext);
        }

        /// <summary>
        /// A rectangle for each screen line the segment covers, as the text area shows it now.
        /// </summary>
        internal IEnumerable<Rect> GetRectsForSegment(TextSegment segment)
        {
            var rects = new List<Rect>();
            for (int offset = segment.StartOffset; offset < segment.StartOffset + segment.Length; ++offset)
            {
                Rect rect = Rect.Union(_textArea.GetRectFromCharacterIndex(offset), _textArea.GetRectFromCharacterIndex(offset, true));
                if (rect.IsEmpty)
                    continue;
                if (rects.Count > 0 && rects[rects.Count - 1].Top == rect.Top)
                    rects[rects.Count - 1] = Rect.Union(rects[rects.Count - 1], rect);
                else
                    rects.Add(rect);
            }
            return rects;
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
        public static IEnumerable<Rect> GetRectsForSegment(TextView textView, TextSegment segment) => textView.GetRectsForSegment(segment);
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
