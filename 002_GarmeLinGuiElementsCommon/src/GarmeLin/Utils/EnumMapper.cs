using System;
using System.ComponentModel;
using System.Reflection;

namespace GarmeLin.Utils
{
    public static class EnumMapper
    {
        /// <summary>
        /// Maps each value of the enum type to its display text: the Description attribute of its
        /// field, or its name when it has none.
        /// </summary>
        public static EnumValueToDisplayParamsDictionary GetEnumDisplayParams(Type enumType)
        {
            var displayParams = new EnumValueToDisplayParamsDictionary();
            foreach (FieldInfo field in enumType.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                displayParams[(Enum)field.GetValue(null)] = field.GetCustomAttribute<DescriptionAttribute>()?.Description ?? field.Name;
            }
            return displayParams;
        }
    }
}
