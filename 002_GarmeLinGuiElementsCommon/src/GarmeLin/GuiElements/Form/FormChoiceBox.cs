using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using GarmeLin.Model.FormElements;

namespace GarmeLin.GuiElements.Form
{
    /// <summary>
    /// Shows the choices of the FormElement stored under this control's Name in the FormGroup that
    /// is its data context, one button each.
    /// </summary>
    public abstract class FormChoiceBox : ItemsControl
    {
        protected FormChoiceBox()
        {
            DataContextChanged += (s, e) =>
            {
                Items.Clear();
                if (e.NewValue is FormGroup formGroup && formGroup.Properties.TryGetValue(Name, out FormElement element))
                {
                    foreach (object choice in element.Choices)
                        Items.Add(CreateChoiceButton(element, choice));
                }
            };
        }

        protected abstract ToggleButton CreateChoiceButton(FormElement element, object choice);
    }
}
