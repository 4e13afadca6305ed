using System;
using System.Globalization;
using System.Windows.Data;

namespace GarmeLin.ValueConverters
{
    /// <summary>
    /// Base of the one-way converters; T is the converter itself.
    /// </summary>
    public abstract class BaseValueConverter<T> : IValueConverter where T : BaseValueConverter<T>
    {
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
