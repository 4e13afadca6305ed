using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using GarmeLin.Model.FormElements;

namespace GarmeLin.GuiElements.Form
{
    /// <summary>
    /// A radio button for each choice; the element's Value is the chosen one.
    /// </summary>
    public class FormRadioBox : FormChoiceBox
    {
        protected override ToggleButton CreateChoiceButton(FormElement element, object choice)
        {
            var radioButton = new RadioButton { Content = choice, GroupName = Name, IsChecked = Equals(choice, element.Value) };
            radioButton.Checked += (s, e) => element.Value = choice;
            return radioButton;
        }
    }
}
