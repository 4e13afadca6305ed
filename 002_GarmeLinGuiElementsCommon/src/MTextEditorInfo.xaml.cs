/*
 * Shows text information in a form: the information is converted into a form group, and a
 * formatted size entry is added before the group becomes the data context.
 */
using GarmeLin.Model.FormElements;
using GarmeLin.Model.Transform;
using GarmeLin.Utils;
using System.Windows.Controls;

namespace GarmeLin.GuiElements.Common
{
    /// <summary>
    /// Code behind for MTextEditorInfo
    /// </summary>
    public partial class MTextEditorInfo : UserControl
    {
        public MTextEditorInfo()
        {
            InitializeComponent();
        }

        public void CreateDataContext(MTextInformation textInfo)
        {
            FormGroup properties = Dto2Model.CreateFormGroup(textInfo);

            var fileSizeFormat = StringUtil.GetResourceText("MTextEditorInfoFileSizeFormat");
            // Size over 1024 gives kilobytes, so 2048 gives 2.0. The format receives both the KB
            // value and the raw size, and the result is stored under the "FormattedFileSize" key.
            var fileSizeKb = textInfo.FileSize / 1024.0;
            FormElement formattedFileSizeElement = Dto2Model.CreateFormElement(string.Format(fileSizeFormat, fileSizeKb, textInfo.FileSize));
            properties.Properties["FormattedFileSize"] = formattedFileSizeElement;

            _layoutRoot.DataContext = properties;
        }
    }
}
