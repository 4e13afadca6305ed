/*
 * Checks that Dto2Model.CreateFormGroup turns an MTextInformation into a FormGroup keyed by
 * property name, and that FileUtil.GetTextFormat maps file extensions to format names.
 */
using GarmeLin.GuiElements.Common;
using GarmeLin.Model.FormElements;
using GarmeLin.Model.Transform;
using GarmeLin.Utils;
using Xunit;

namespace Tests
{
    /// <summary>
    /// What the text editor's Info dialog is built from.
    /// </summary>
    public class TextInformationTests
    {
        [Fact]
        public void FormGroupHoldsEachPropertyUnderItsName()
        {
            var textInfo = new MTextInformation
            {
                FileName = "notes.md",
                FilePath = "/tmp/notes.md",
                FileSize = 2560,
                FileFormat = FileUtil.GetTextFormat(".md"),
                LineNumbers = 12
            };

            FormGroup formGroup = Dto2Model.CreateFormGroup(textInfo);

            // Exactly the five properties set above are expected, each under its own property
            // name.
            Assert.Equal(5, formGroup.Properties.Count);
            Assert.Equal("notes.md", formGroup.Properties["FileName"].Value);
            Assert.Equal("/tmp/notes.md", formGroup.Properties["FilePath"].Value);
            // The long literal 2560L means the stored value is expected to be a long, not an int.
            Assert.Equal(2560L, formGroup.Properties["FileSize"].Value);
            Assert.Equal("Markdown", formGroup.Properties["FileFormat"].Value);
            Assert.Equal(12, formGroup.Properties["LineNumbers"].Value);
        }

        [Fact]
        public void TextFormatOfAnUnknownExtensionIsUnknown()
        {
            // The upper-case .TXT still yields Plain text, so extension matching ignores case; an
            // empty extension falls back to Unknown like any unmapped one.
            Assert.Equal("Plain text", FileUtil.GetTextFormat(".TXT"));
            Assert.Equal("Unknown", FileUtil.GetTextFormat(".exe"));
            Assert.Equal("Unknown", FileUtil.GetTextFormat(""));
        }
    }
}
