/*
 * Holds descriptive values about one image file in plain auto-properties with no logic of their
 * own.
 */
namespace GarmeLin.GuiElements.Common
{
    /// <summary>
    /// Model data untuk informasi file gambar
    /// </summary>
    public class MImageInformation
    {
        #region Properties
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public long FileSize { get; set; }
        public string FileFormat { get; set; }
        public int ImageWidth { get; set; }
        public int ImageHeight { get; set; }
        public int ColorDepth { get; set; }
        #endregion
    }
}
