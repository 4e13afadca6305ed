using System.Windows.Controls;

namespace GarmeLin.GuiElements.Common
{
    public class MButton : Button
    {
    }
}
