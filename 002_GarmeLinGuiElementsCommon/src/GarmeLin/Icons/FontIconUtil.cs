using System.Windows.Media;
using static GarmeLin.Icons.FontIcon;

namespace GarmeLin.Icons
{
    public static class FontIconUtil
    {
        private static readonly FontFamily SegoeMdl2Assets = new FontFamily("Segoe MDL2 Assets");

        public static FontIconSet GetFontIconSet(FontIconType iconType)
        {
            return iconType == FontIconType.IconNone ? FontIconSet.UNDEFINED : FontIconSet.SEGOE_MDL2_ASSETS;
        }

        public static FontFamily GetFontIconFamily(FontIconType iconType)
        {
            return GetFontIconSet(iconType) == FontIconSet.SEGOE_MDL2_ASSETS ? SegoeMdl2Assets : null;
        }
    }
}
