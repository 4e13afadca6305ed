using System.IO;
using System.Runtime.InteropServices;

namespace GarmeLin.Utils
{
    /// <summary>
    /// Helper methods to support Svg images.
    /// </summary>
    public static class SvgUtil 
    {
        /// <summary>
        /// Runs once, before the first SvgLoad call, so the ExCSS types are in place before any
        /// document is parsed.
        /// </summary>
        static SvgUtil()
        {
            // Make sure the ExCSS stylesheet support is loaded.
            _ = typeof(ExCSS.Stylesheet).FullName;
        }

        /// <summary>
        /// Loads an image from a file.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>The rendered bitmap, or null.</returns>
        public static System.Drawing.Bitmap SvgLoad(string filePath)
        {
            // Errors from Open are not caught here and reach the caller; a null document gives
            // null instead of a bitmap.
            var svgDocument = Svg.SvgDocument.Open(filePath);
            return svgDocument?.Draw();
        }

        /// <summary>
        /// Loads an image from a stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns>The rendered bitmap, or null.</returns>
        public static System.Drawing.Bitmap SvgLoad(Stream stream)
        {
            // The stream is read but not disposed here; the caller keeps ownership.
            var svgDocument = Svg.SvgDocument.Open<Svg.SvgDocument>(stream);
            return svgDocument?.Draw();
        }
    }
}
