/*
 * Adds no members to WPF's TextBox; only the type is its own.
 */
using System.Windows.Controls;

namespace GarmeLin.GuiElements.Common
{
    public class MTextBox : TextBox
    {
    }
}
