using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using GarmeLin.Model.FormElements;

namespace GarmeLin.GuiElements.Form
{
    /// <summary>
    /// A check box for each choice; the element's Value is the list of ticked choices, in the order
    /// shown.
    /// </summary>
    public class FormCheckListBox : FormChoiceBox
    {
        protected override ToggleButton CreateChoiceButton(FormElement element, object choice)
        {
            var checkBox = new CheckBox { Content = choice, IsChecked = (element.Value as IList)?.Contains(choice) == true };
            RoutedEventHandler keepTicked = (s, e) =>
                element.Value = Items.Cast<CheckBox>().Where(c => c.IsChecked == true).Select(c => c.Content).ToList();
            checkBox.Checked += keepTicked;
            checkBox.Unchecked += keepTicked;
            return checkBox;
        }
    }
}
