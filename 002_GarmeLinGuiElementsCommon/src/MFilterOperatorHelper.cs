using System;
using System.Collections;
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
        /// value itself; for a pair of MinMaxRange or of MinTypMax values each set bound's condition
        /// follows its field name, e.g. "Min &gt;=2; Max &lt;=5".
        /// </summary>
        public static string DisplayString(MFilterElement filterElement)
        {
            string condition = Condition(filterElement.Operator, filterElement.ValueString, filterElement.Value2String);
            if (!(filterElement.Value is MinMaxRange && filterElement.Value2 is MinMaxRange)
                && !(filterElement.Value is MinTypMax && filterElement.Value2 is MinTypMax))
                return condition;

            return JoinBounds(filterElement.ColumnDef, condition,
                Condition(filterElement.TypOperator, filterElement.TypValueString, filterElement.TypValue2String),
                Condition(filterElement.MaxOperator, filterElement.MaxValueString, filterElement.MaxValue2String));
        }

        /// <summary>
        /// The value as a filter condition shows it, or null when it has no content (null, blank
        /// text, DateTime.MinValue). Dates use the column's DateTimeMask, bools, enums, integers and
        /// enum strings the column's display maps, numbers the invariant culture; a range shows its
        /// set bounds after their field names, a list its items in brackets.
        /// </summary>
        public static string DetermineDisplayStringFromValue(ColumnDef columnDef, object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case string text when columnDef?.GenericEnumDisplayParams != null && columnDef.GenericEnumDisplayParams.TryGetValue(text, out string enumStringText):
                    return enumStringText;
                case string text:
                    return string.IsNullOrWhiteSpace(text) ? null : text;
                case DateTime date:
                    return date == DateTime.MinValue ? null : date.ToString(columnDef?.DateTimeMask);
                case bool flag when columnDef?.BoolDisplayParams != null && columnDef.BoolDisplayParams.TryGetValue(flag, out string boolText):
                    return boolText;
                case Enum enumValue when columnDef?.EnumDisplayParams != null && columnDef.EnumDisplayParams.TryGetValue(enumValue, out string enumText):
                    return enumText;
                case int number when columnDef?.IntegerDisplayParams != null && columnDef.IntegerDisplayParams.TryGetValue(number, out string integerText):
                    return integerText;
                case MinMaxRange range:
                    return JoinBounds(columnDef, DetermineDisplayStringFromValue(columnDef, range.Min), null, DetermineDisplayStringFromValue(columnDef, range.Max));
                case MinTypMax range:
                    return JoinBounds(columnDef, DetermineDisplayStringFromValue(columnDef, range.Min),
                        DetermineDisplayStringFromValue(columnDef, range.Typ), DetermineDisplayStringFromValue(columnDef, range.Max));
                case IEnumerable items:
                    return "[" + string.Join(",", items.Cast<object>().Select(item => DetermineDisplayStringFromValue(columnDef, item))) + "]";
                case IFormattable formattable:
                    return formattable.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }

        /// <summary>
        /// For a numeric, date or range column, or a list column of these: both strings give a range,
        /// only the first "at least", only the second "at most". Text and other single values are
        /// compared as equal.
        /// </summary>
        public static MFilterOperator DetermineOperator(ColumnDef columnDef, string valueString, string value2String)
        {
            Type columnType = columnDef?.ColumnListGenericType ?? columnDef?.ColumnType;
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

        /// <summary>
        /// The set bounds (Min, Typ, Max) each after its field name, e.g. "Min 2; Max 5", or null
        /// when none is set; without a column the field names are the resource texts.
        /// </summary>
        private static string JoinBounds(ColumnDef columnDef, string min, string typ, string max)
        {
            var bounds = new[]
            {
                Tuple.Create(columnDef?.MinFieldName ?? StringUtil.GetResourceText("RangeMinValueFieldName"), min),
                Tuple.Create(columnDef?.TypFieldName ?? StringUtil.GetResourceText("RangeTypValueFieldName"), typ),
                Tuple.Create(columnDef?.MaxFieldName ?? StringUtil.GetResourceText("RangeMaxValueFieldName"), max)
            };
            string text = string.Join("; ", bounds.Where(b => b.Item2 != null).Select(b => b.Item1 + " " + b.Item2));
            return text.Length == 0 ? null : text;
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
