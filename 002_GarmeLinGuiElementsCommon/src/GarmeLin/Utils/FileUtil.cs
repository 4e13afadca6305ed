using System;
using System.Collections.Generic;
using System.Linq;

namespace GarmeLin.Utils
{
    public static class FileUtil
    {
        private static readonly Dictionary<string, string> TextFormats = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".txt", "Plain text" },
            { ".md", "Markdown" },
            { ".log", "Log file" },
            { ".csv", "CSV" },
            { ".xml", "XML" },
            { ".json", "JSON" },
        };

        /// <summary>
        /// The extensions of the text files the viewers know.
        /// </summary>
        public static readonly string[] ACCEPTED_TEXT_FORMATS = TextFormats.Keys.ToArray();

        /// <summary>
        /// The format's name for an extension such as ".md", ignoring case; "Unknown" for any other or none.
        /// </summary>
        public static string GetTextFormat(string extension)
        {
            return extension != null && TextFormats.TryGetValue(extension, out string format) ? format : "Unknown";
        }
    }
}
