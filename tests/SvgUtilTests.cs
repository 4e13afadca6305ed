/*
 * Checks that SvgUtil.SvgLoad turns SVG from a file path or a stream into a bitmap of the declared
 * size, and throws on input that is not SVG. Both success tests share one fixture and one pixel
 * check.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using GarmeLin.Utils;
using Xunit;

namespace Tests
{
    public class SvgUtilTests
    {
        private const string Svg =
            "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"20\" height=\"10\">" +
            "<rect x=\"0\" y=\"0\" width=\"10\" height=\"10\" fill=\"#ff0000\" /></svg>";

        /// <summary>
        /// The rect covers x 0 to 9 of a 20-wide canvas, so pixel (5,5) must be opaque red and
        /// (15,5) on the uncovered right half must be fully transparent.
        /// </summary>
        private static void AssertRedRectOnTheLeft(Bitmap bitmap)
        {
            Assert.Equal(new Size(20, 10), bitmap.Size);
            Assert.Equal(Color.FromArgb(255, 255, 0, 0), bitmap.GetPixel(5, 5));
            Assert.Equal(0, bitmap.GetPixel(15, 5).A);
        }

        [Fact]
        public void SvgFileRendersToBitmap()
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, Svg);
                using (Bitmap bitmap = SvgUtil.SvgLoad(path))
                    AssertRedRectOnTheLeft(bitmap);
            }
            finally
            {
                // The finally block deletes the temp file even when loading or an assertion
                // throws.
                File.Delete(path);
            }
        }

        [Fact]
        public void SvgStreamRendersToBitmap()
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(Svg)))
            using (Bitmap bitmap = SvgUtil.SvgLoad(stream))
                AssertRedRectOnTheLeft(bitmap);
        }

        [Fact]
        public void FileThatIsNoSvgThrows()
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, "no svg here");
                // ThrowsAny accepts any exception type, so the test does not depend on which
                // exception the loader raises.
                Assert.ThrowsAny<Exception>(() => SvgUtil.SvgLoad(path));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
