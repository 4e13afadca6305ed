/*
 * Paints a translucent rectangle behind each text segment in CurrentResults on the AvalonEdit
 * selection layer. Whoever runs the search fills and clears that collection and then asks the text
 * view to redraw.
 */
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

namespace GarmeLin.GuiElements.Common
{
    /// <summary>
    /// Renderer for search highlighting.
    /// </summary>
    public class MTextEditorSearchBackgroundRenderer : IBackgroundRenderer
    {
        public KnownLayer Layer
        {
            get { return KnownLayer.Selection; }
        }

        /// <summary>
        /// A getter-only property, so the same collection instance stays in place; callers change
        /// its contents rather than replacing it.
        /// </summary>
        public TextSegmentCollection<TextSegment> CurrentResults { get; } = new TextSegmentCollection<TextSegment>();

        /// <summary>
        /// An alpha of 80 out of 255 makes the yellow mark roughly a third opaque, so the text
        /// behind it stays readable.
        /// </summary>
        public Brush MarkerBrush { get; set; } = new SolidColorBrush(Color.FromArgb(80, 255, 255, 0));

        public void Draw(TextView textView, DrawingContext drawingContext)
        {
            // Skips drawing while visual lines are invalid, because the segment geometry is
            // computed from those lines.
            if (CurrentResults == null || CurrentResults.Count == 0 || !textView.VisualLinesValid)
                return;
            foreach (TextSegment result in CurrentResults)
            {
                // A segment that spans several visual lines yields one rectangle per line.
                foreach (var r in BackgroundGeometryBuilder.GetRectsForSegment(textView, result))
                {
                    drawingContext.DrawRectangle(MarkerBrush, null, r);
                }
            }
        }
    }
}
