using System;
using System.Globalization;
using System.Linq;
using GarmeLin.GuiElements.Common.AutoFilterTypes;
using GarmeLin.Utils;

namespace GarmeLin.GuiElements.Common
{
    public static class MFilterOperatorHelper
    {
        /// <summary>
        /// The element's condition as the user reads it, e.g. "&gt;=125", "&lt;=10", "3 - 9" or the
        /// value itself; for MinMaxRange and MinTypMax values each set bound's condition follows its
        /// field name, e.g. "Min &gt;=2; Max &lt;=5".
        /// </summary>
        public static string DisplayString(MFilterElement filterElement)
        {
            string condition = Condition(filterElement.Operator, filterElement.ValueString, filterElement.Value2String);
            if (!(filterElement.Value2 is MinMaxRange) && !(filterElement.Value2 is MinTypMax))
                return condition;

            ColumnDef columnDef = filterElement.ColumnDef;
            var bounds = new[]
            {
                Tuple.Create(columnDef.MinFieldName, condition),
                Tuple.Create(columnDef.TypFieldName, Condition(filterElement.TypOperator, filterElement.TypValueString, filterElement.TypValue2String)),
                Tuple.Create(columnDef.MaxFieldName, Condition(filterElement.MaxOperator, filterElement.MaxValueString, filterElement.MaxValue2String))
            };
            return string.Join("; ", bounds.Where(b => b.Item2 != null).Select(b => b.Item1 + " " + b.Item2));
        }

        /// <summary>
        /// The value as a filter condition shows it, or null when it has no content (null, blank
        /// text, DateTime.MinValue). Dates use the column's DateTimeMask, enums and bools the
        /// column's display maps, numbers the invariant culture.
        /// </summary>
        public static string DetermineDisplayStringFromValue(ColumnDef columnDef, object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case string text:
                    return string.IsNullOrWhiteSpace(text) ? null : text;
                case DateTime date:
                    return date == DateTime.MinValue ? null : date.ToString(columnDef?.DateTimeMask);
                case bool flag when columnDef?.BoolDisplayParams != null && columnDef.BoolDisplayParams.TryGetValue(flag, out string boolText):
                    return boolText;
                case Enum enumValue when columnDef?.EnumDisplayParams != null && columnDef.EnumDisplayParams.TryGetValue(enumValue, out string enumText):
                    return enumText;
                case IFormattable formattable:
                    return formattable.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }

        /// <summary>
        /// For a numeric, date or range column: both strings give a range, only the first "at
        /// least", only the second "at most". Text and other single values are compared as equal.
        /// </summary>
        public static MFilterOperator DetermineOperator(ColumnDef columnDef, string valueString, string value2String)
        {
            Type columnType = columnDef?.ColumnType;
            bool isRangeColumn = columnType != null && (ObjectUtil.IsNumericType(columnType) || columnType == typeof(DateTime)
                || columnType == typeof(MinMaxRange) || columnType == typeof(MinTypMax));

            if (!isRangeColumn)
                return MFilterOperator.Eq;
            if (valueString != null && value2String != null)
                return MFilterOperator.Between;
            if (valueString != null)
                return MFilterOperator.Ge;
            if (value2String != null)
                return MFilterOperator.Le;
            return MFilterOperator.Eq;
        }

        private static string Condition(MFilterOperator filterOperator, string valueString, string value2String)
        {
            switch (filterOperator)
            {
                case MFilterOperator.Ge:
                    return MFilterEvaluator.OPERATOR_GE + valueString;
                case MFilterOperator.Le:
                    return MFilterEvaluator.OPERATOR_LE + value2String;
                case MFilterOperator.Between:
                    return valueString + " - " + value2String;
                default:
                    return valueString ?? value2String;
            }
        }
    }
}
