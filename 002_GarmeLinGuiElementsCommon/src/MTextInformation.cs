/*
 * A plain data holder for a text file's name, path, size, format and line count, with no behaviour
 * of its own.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;

namespace GarmeLin.GuiElements.Common
{
    public class MTextInformation
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public long FileSize { get; set; }
        public string FileFormat { get; set; }
        public int LineNumbers { get; set; }
    }
}
