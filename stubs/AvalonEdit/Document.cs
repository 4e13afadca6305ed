// Part of the AvalonEdit stand-in (see TextEditor.cs): the document model that MTextEditor reads.
using System;
using System.Collections.ObjectModel;

namespace ICSharpCode.AvalonEdit.Document
{
    public class TextDocument
    {
        private string _text = string.Empty;

        public string Text
        {
            get { return _text; }
            // A null value becomes empty text in this stub, whereas AvalonEdit throws.
            set { _text = value ?? string.Empty; }
        }

        public int TextLength => _text.Length;

        public int LineCount => GetLineByOffset(_text.Length).LineNumber;

        /// <summary>
        /// The line holding the offset; lines end after '\n', and numbers start at 1.
        /// </summary>
        public DocumentLine GetLineByOffset(int offset)
        {
            if (offset < 0 || offset > _text.Length)
                throw new ArgumentOutOfRangeException(nameof(offset));

            int lineNumber = 1;
            int lineStart = 0;
            for (int i = 0; i < offset; ++i)
            {
                // Only '\n' ends a line here, so a lone '\r' starts no new line, unlike in
                // AvalonEdit.
                if (_text[i] == '\n')
                {
                    lineNumber++;
                    lineStart = i + 1;
                }
            }
            return new DocumentLine(lineNumber, lineStart);
        }

        /// <summary>
        /// Line and column of the offset, both starting at 1.
        /// </summary>
        public TextLocation GetLocation(int offset)
        {
            DocumentLine line = GetLineByOffset(offset);
            return new TextLocation(line.LineNumber, offset - line.Offset + 1);
        }

        public int GetOffset(TextLocation location)
        {
            int offset = 0;
            for (int line = 1; line < location.Line; ++line)
                offset = _text.IndexOf('\n', offset) + 1;
            // The line is not checked and the column is not clamped to the line here, whereas
            // AvalonEdit throws for a line out of range and clamps the column.
            return offset + location.Column - 1;
        }
    }

    public class DocumentLine
    {
        public DocumentLine(int lineNumber, int offset)
        {
            LineNumber = lineNumber;
            Offset = offset;
        }

        public int LineNumber { get; }

        public int Offset { get; }
    }

    public struct TextLocation
    {
        public TextLocation(int line, int column)
        {
            Line = line;
            Column = column;
        }

        public int Line { get; }

        public int Column { get; }
    }

    public class TextSegment
    {
        public int StartOffset { get; set; }

        public int Length { get; set; }
    }

    public class TextSegmentCollection<T> : Collection<T> where T : TextSegment
    {
    }
}
