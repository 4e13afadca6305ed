using System;
using System.Collections.Generic;
using System.Linq;

namespace GarmeLin.Utils
{
    public static class ObjectUtil
    {
        private static readonly HashSet<Type> NumericTypes = new HashSet<Type>
        {
            typeof(byte), typeof(sbyte), typeof(short), typeof(ushort), typeof(int), typeof(uint),
            typeof(long), typeof(ulong), typeof(float), typeof(double), typeof(decimal)
        };

        /// <summary>
        /// The element type of a list type (one that is or implements IList&lt;T&gt;, arrays too),
        /// else null; a string is no list.
        /// </summary>
        public static Type GetListGenericType(Type type)
        {
            Type listType = IsList(type) ? type : type.GetInterfaces().FirstOrDefault(IsList);
            return listType?.GetGenericArguments()[0];
        }

        /// <summary>
        /// True for the numeric types and their nullable forms.
        /// </summary>
        public static bool IsNumericType(Type type)
        {
            return NumericTypes.Contains(Nullable.GetUnderlyingType(type) ?? type);
        }

        private static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IList<>);
        }
    }
}
