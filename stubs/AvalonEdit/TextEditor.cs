// Stand-in for ICSharpCode.AvalonEdit, which no registry serves here: only the members that
// GarmeLin's MTextEditor uses. The editor really holds, loads, selects and searches text (its text
// area is a plain WPF TextBox, with the background renderers drawn over it); syntax highlighting
// does nothing.
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;

[assembly: XmlnsDefinition("http://icsharpcode.net/sharpdevelop/avalonedit", "ICSharpCode.AvalonEdit")]

namespace ICSharpCode.AvalonEdit
{
    public class TextEditor : ContentControl
    {
        public static readonly DependencyProperty ShowLineNumbersProperty =
            DependencyProperty.Register("ShowLineNumbers", typeof(bool), typeof(TextEditor), new PropertyMetadata(false));

        public static readonly DependencyProperty WordWrapProperty =
            DependencyProperty.Register("WordWrap", typeof(bool), typeof(TextEditor), new PropertyMetadata(false,
                (d, e) => ((TextEditor)d).TextArea.TextWrapping = (bool)e.NewValue ? TextWrapping.Wrap : TextWrapping.NoWrap));

        public TextEditor()
        {
            TextArea = new TextArea(Document);
            var layers = new Grid();
            layers.Children.Add(TextArea);
            layers.Children.Add(TextArea.TextView);
            Content = layers;
            // Focus given to the editor goes on to the text area, where typing and selection happen.
            GotKeyboardFocus += (s, e) =>
            {
                if (e.NewFocus == this)
                    TextArea.Focus();
            };
        }

        public TextDocument Document { get; } = new TextDocument();

        public TextArea TextArea { get; }

        public IHighlightingDefinition SyntaxHighlighting { get; set; }

        public bool ShowLineNumbers
        {
            get { return (bool)GetValue(ShowLineNumbersProperty); }
            set { SetValue(ShowLineNumbersProperty, value); }
        }

        public bool WordWrap
        {
            get { return (bool)GetValue(WordWrapProperty); }
            set { SetValue(WordWrapProperty, value); }
        }

        public string Text
        {
            get { return TextArea.Text; }
            set { TextArea.Text = value; }
        }

        public int LineCount => Document.LineCount;

        /// <summary>
        /// The end of the selection, where Select leaves the caret.
        /// </summary>
        public int CaretOffset
        {
            get { return TextArea.SelectionStart + TextArea.SelectionLength; }
            set { TextArea.CaretIndex = value; }
        }

        public int SelectionStart => TextArea.SelectionStart;

        public void Load(string fileName)
        {
            using (var stream = File.OpenRead(fileName))
            {
                Load(stream);
            }
        }

        /// <summary>
        /// Reads the whole stream, taking the encoding from its byte order mark (UTF-8 without one).
        /// The loaded text starts a fresh undo history.
        /// </summary>
        public void Load(Stream stream)
        {
            using (var reader = new StreamReader(stream, System.Text.Encoding.UTF8, true, 4096, true))
            {
                // Turning undo off clears the text box's undo stack.
                TextArea.IsUndoEnabled = false;
                Text = reader.ReadToEnd();
                TextArea.IsUndoEnabled = true;
            }
        }

        public void Select(int start, int length) => TextArea.Select(start, length);

        /// <summary>
        /// Line numbers start at 1. The text box counts wrapped screen lines, so it scrolls to the
        /// screen line holding the document line's first character.
        /// </summary>
        public void ScrollToLine(int line)
            => TextArea.ScrollToLine(TextArea.GetLineIndexFromCharacterIndex(Document.GetOffset(new TextLocation(line, 1))));

        public void ScrollToHorizontalOffset(double offset) => TextArea.ScrollToHorizontalOffset(offset);
    }

    public struct TextViewPosition
    {
        public TextViewPosition(TextLocation location)
        {
            Location = location;
        }

        public TextLocation Location { get; }
    }
}

namespace ICSharpCode.AvalonEdit.Editing
{
    /// <summary>
    /// The editing surface; as a TextBox it handles caret, selection and the clipboard and undo
    /// commands itself, and keeps the document's text up to date.
    /// </summary>
    public class TextArea : TextBox
    {
        public TextArea(TextDocument document)
        {
            AcceptsReturn = true;
            AcceptsTab = true;
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            TextChanged += (s, e) => document.Text = Text;
            TextView = new Rendering.TextView(this, document);
        }

        public Rendering.TextView TextView { get; }
    }
}
