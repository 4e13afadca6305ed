/*
 * Shows font-based icons in a TextBlock: setting Icon switches FontFamily to the family
 * FontIconUtil gives for that icon, and the control uses its own default style key.
 */
using System.Windows;
using System.Windows.Controls;
using GarmeLin.Icons;
using static GarmeLin.Icons.FontIcon;

namespace GarmeLin.GuiElements.Common {
    public class MIcon : TextBlock {

        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(FontIconType), typeof(MIcon),
            new FrameworkPropertyMetadata(FontIconType.IconNone, new PropertyChangedCallback(OnIconChanged)));

        /// <summary>
        /// Caches the icon set of the last applied icon, so FontFamily is reassigned only when the
        /// set changes. It starts as UNDEFINED.
        /// </summary>
        private FontIconSet iconSet = FontIconSet.UNDEFINED;

        public FontIconType Icon {
            get { return (FontIconType)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        private static void OnIconChanged(DependencyObject sender, DependencyPropertyChangedEventArgs o) {
            if (sender is MIcon me) {
                FontIconType newIconType = (FontIconType)o.NewValue;
                // IconNone leaves both the font family and the cached set as they were.
                if (newIconType == FontIconType.IconNone)
                    return;
                FontIconSet newIconSet = FontIconUtil.GetFontIconSet(newIconType);
                if (newIconSet != me.iconSet) {
                    me.iconSet = newIconSet;

                    // Jika ganti tipe icon langsung ganti fontfamily
                    me.FontFamily = FontIconUtil.GetFontIconFamily(newIconType);
                }
            }
        }

        static MIcon() {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MIcon), new FrameworkPropertyMetadata(typeof(MIcon)));
        }
    }

}
