using System;
using System.Globalization;
using GarmeLin.ValueConverters;

namespace GarmeLin.Icons
{
    /// <summary>
    /// The icons, and the converter from an icon to its glyph text (empty for IconNone).
    /// </summary>
    public class FontIcon : BaseValueConverter<FontIcon>
    {
        /// <summary>
        /// Each value is the code point of the icon's glyph in its font.
        /// </summary>
        public enum FontIconType
        {
            IconNone = 0,
            IconEdit = 0xE70F,
            IconSearch = 0xE721,
            IconDelete = 0xE74D,
            IconSave = 0xE74E,
            IconInfo = 0xE946
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is FontIconType icon && icon != FontIconType.IconNone ? ((char)icon).ToString() : string.Empty;
        }
    }
}
