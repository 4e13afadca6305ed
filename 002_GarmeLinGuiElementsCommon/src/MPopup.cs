/*
 * Adds no members to WPF's Popup; only the type is its own.
 */
using System.Windows.Controls.Primitives;

namespace GarmeLin.GuiElements.Common
{
    public class MPopup : Popup
    {
    }
}
