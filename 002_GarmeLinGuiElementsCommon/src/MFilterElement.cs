using GarmeLin.GuiElements.Common.AutoFilterTypes;
using GarmeLin.Model;
using GarmeLin.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using static GarmeLin.GuiElements.Common.SearchControl;

namespace GarmeLin.GuiElements.Common
{
    /// <summary>
    /// single filter element for one column of a M grid 
    /// </summary>
    public class MFilterElement
    {
        /// <summary>
        /// search info from search control, hold on filter scheme
        /// </summary>
        public SearchInfoType SearchInfo { get; set; }

        /// <summary>
        /// column definition from <see cref="MDataGrid"/> shown filter column
        /// </summary>
        public ColumnDef ColumnDef { get; set; }

        /// <summary>
        /// typically from grid column, holds first filter query value
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// typically from grid column, holds second filter query value, used for arithmetic operators having range between values
        /// </summary>
        public object Value2 { get; set; }

        /// <summary>
        /// determines operator of the presented values (Value and Value2)
        /// </summary>
        public MFilterOperator Operator { get; private set; }

        /// <summary>
        /// string representation of Value, to prevent prefix parsing
        /// </summary>
        public string ValueString { get; private set; }

        /// <summary>
        /// only used for arithmetic operators, string representation of Value2
        /// </summary>
        public string Value2String { get; private set; }

        /// <summary>
        /// only used for arithmetic MinTypMax compare, indicates typical value compare operator for Min,Typ,Max values
        /// </summary>
        public MFilterOperator TypOperator { get; private set; }

        /// <summary>
        /// only used for arithmetic MinTypMax compare, indicates string representation of typical value
        /// </summary>
        public string TypValueString { get; private set; }

        /// <summary>
        /// Upper bound string of the typical-value range, filled only when both values are
        /// MinTypMax and paired with TypValueString by TypOperator.
        /// </summary>
        public string TypValue2String { get; private set; }

        /// <summary>
        /// only used for arithmetic MinTypMax compare, indicates max value compare operator for Min,Typ,Max values
        /// </summary>
        public MFilterOperator MaxOperator { get; private set; }

        /// <summary>
        /// Lower bound string of the max-value range, set from the first value's Max after any
        /// swap.
        /// </summary>
        public string MaxValueString { get; private set; }

        /// <summary>
        /// Upper bound string of the max-value range, set from the second value's Max after any
        /// swap.
        /// </summary>
        public string MaxValue2String { get; private set; }

        /// <summary>
        /// Result of compiling Value as a text expression; rebuilt on every ProcessFilter and
        /// cleared by Reset.
        /// </summary>
        public MCompiledFilter CompiledFilter { get; private set; }
        /// <summary>
        /// this does not clone the references, Value and Value2 hold references ... and Compiled Filter
        /// </summary>
        public MFilterElement Clone()
        {
            // Shallow copy: MinMaxRange or MinTypMax objects in Value and Value2 stay shared, so a
            // later swap in ProcessFilter on the source would also change this copy unless the
            // source is given new values.
            return new MFilterElement()
            {
                SearchInfo = SearchInfo,
                ColumnDef = ColumnDef,
                Value = Value,
                Value2 = Value2,
                Operator = Operator,
                ValueString = ValueString,
                Value2String = Value2String,
                TypOperator = TypOperator,
                TypValueString = TypValueString,
                TypValue2String = TypValue2String,
                MaxOperator = MaxOperator,
                MaxValueString = MaxValueString,
                MaxValue2String = MaxValue2String,
                CompiledFilter = CompiledFilter,
            };
        }

        /// <summary>
        /// gets the displayable filter condition string for user to understand filters applied to a column,
        /// e.g. >=125 or less than 10000
        /// </summary>
        public string FilterDisplayString
        {
            // Built on demand from the stored strings and operators, so it only matches the values
            // after ProcessFilter has run.
            get { return MFilterOperatorHelper.DisplayString(this); }
        }

        /// <summary>
        /// returns true if this <see cref="MFilterElement" /> has a valid filter value
        /// </summary>
        public bool IsValid
        {
            get
            {
                // A filter counts as active if either value carries something. Ranges need at
                // least one bound, DateTime.MinValue counts as unset, and blank strings count as
                // unset.
                if (Value is MinMaxRange minMaxRange)
                {
                    if (minMaxRange.Min != null || minMaxRange.Max != null) return true;
                }
                else if (Value is MinTypMax minTypMax)
                {
                    if (minTypMax.Min != null || minTypMax.Typ != null || minTypMax.Max != null) return true;
                } 
                else if(Value is DateTime dateTime)
                {
                    if (dateTime != DateTime.MinValue) return true;
                } 
                else if(Value is string valueString)
                {
                    if (!string.IsNullOrWhiteSpace(valueString)) return true;
                }      
                else if (Value != null)
                {
                    // Any other non-null value, including 0 or false, counts as a set filter.
                    return true;
                }

                // Value2 is checked even when Value is empty, so a range with only an upper value
                // is still active.
                if (Value2 is MinMaxRange value2MinMaxRange)
                {
                   if (value2MinMaxRange.Min != null || value2MinMaxRange.Max != null) return true;
                }
                else if (Value2 is MinTypMax value2MinTypMax)
                {
                    if (value2MinTypMax.Min != null || value2MinTypMax.Typ != null || value2MinTypMax.Max != null) return true;
                }
                else if (Value2 is DateTime value2DateTime)
                {
                    if (value2DateTime != DateTime.MinValue) return true;
                }              
                else if (Value2 is string value2String)
                {
                    if (!string.IsNullOrWhiteSpace(value2String)) return true;
                }
                else if (Value2 != null)
                {
                    return true;
                } 
                
                return false;
            }
        }

        /// <summary>
        /// resets this filter element values
        /// </summary>
        public void Reset()
        {
            // Operators return to Eq rather than a neutral value, so a reset element shows an
            // equality operator with no values.
            Value = null;
            Value2 = null;
            Operator = MFilterOperator.Eq;
            ValueString = null;
            Value2String = null;

            TypOperator = MFilterOperator.Eq;
            TypValueString = null;
            TypValue2String = null;

            MaxOperator = MFilterOperator.Eq;
            MaxValueString = null;
            MaxValue2String = null;

            CompiledFilter = null;
        }

        /// <summary>
        /// Normalizes the filter expression by replacing multiple space characters
        /// into one and trims leading and tailing white spaces. Then the filter 
        /// is tried to be compiled, the compiled filter is held on <see cref="CompiledFilter"/> property
        /// </summary>
        private void NormalizeAndCompileStringExpression()
        {
            /* normalize string filter expression
             * if list type range column is used (like SpectrumPlots, TimingDiagrams) and expression is a generic query expression, it will be skipped 
             */
            if(ColumnDef == null || ColumnDef.ColumnType == typeof(string) || ColumnDef.ColumnType == typeof(List<string>) || ColumnDef.ColumnType == typeof(IList<string>))
            {
                // Enum-string columns keep their raw value, because normalizing whitespace could
                // change a display key that has to match exactly.
                if (ColumnDef?.GenericEnumDisplayParams == null)
                {
                    // Non-string values become null through the "as" cast, so Value is replaced by
                    // a normalized null. Only a null ColumnDef or a string-like column type
                    // reaches here.
                    Value = MFilterEvaluator.NormalizeExpression(Value as string);
                }                    
            }

            // compile expression
            CompiledFilter = MFilterEvaluator.Compile(Value as string, SearchInfo?.GetFilterableColumnScheme(), out var compileErrorMessage);
        }

        /// <summary>
        /// this computes all filter element which are converted from value to string representation
        /// so backend can understand filter conditions
        /// </summary>
        public void ProcessFilter()
        {
            // string representations
            NormalizeAndCompileStringExpression();

            // Both values must be the same range type; a mixed pair falls through to the plain
            // branch and is formatted as whole objects.
            if (Value is MinMaxRange valueMinMaxRange && Value2 is MinMaxRange value2MinMaxRange)
            {
                // swap min-max if out of order
                if (valueMinMaxRange.Min != null && value2MinMaxRange.Min != null && valueMinMaxRange.Min > value2MinMaxRange.Min)
                {
                    // Bounds are swapped field by field, so each of Min, Typ and Max is ordered on
                    // its own; the two range objects are changed in place.
                    var save = valueMinMaxRange.Min;
                    valueMinMaxRange.Min = value2MinMaxRange.Min;
                    value2MinMaxRange.Min = save;
                }              

                ValueString = MFilterOperatorHelper.DetermineDisplayStringFromValue(ColumnDef, valueMinMaxRange.Min);
                Value2String = MFilterOperatorHelper.DetermineDisplayStringFromValue(ColumnDef, value2MinMaxRange.Min);

                // The operator is derived from which of the two strings are present, so it has to
                // come after the strings are built.
                Operator = MFilterOperatorHelper.DetermineOperator(ColumnDef, ValueString, Value2String);               

                // swap min-max if out of order
                if (valueMinMaxRange.Max != null && value2MinMaxRange.Max != null && valueMinMaxRange.Max > value2MinMaxRange.Max)
                {
                    var save = valueMinMaxRange.Max;
                    valueMinMaxRange.Max = value2MinMaxRange.Max;
                    value2MinMaxRange.Max = save;
                }

                MaxValueString = MFilterOperatorHelper.DetermineDisplayStringFromValue(ColumnDef, valueMinMaxRange.Max);
                MaxValue2String = MFilterOperatorHelper.DetermineDisplayStringFromValue(ColumnDef, value2MinMaxRange.Max);

                MaxOperator = MFilterOperatorHelper.DetermineOperator(ColumnDef, MaxValueString, MaxValue2String);
            }
            else if (Value is MinTypMax valueMinTypMax && Value2 is MinTypMax value2MinTypMax)
            {
                // swap min-max if out of order
                if (valueMinTypMax.Min != null && value2MinTypMax.Min != null && valueMinTypMax.Min > value2MinTypMax.Min)
                {
                    // Same in-place ordering as for MinMaxRange, done separately for Min, Typ and
                    // Max; for example Min 5 and 2 become 2 and 5 while Typ stays as it was.
                    var save = valueMinTypMax.Min;
                    valueMinTypMax.Min = value2MinTypMax.Min;
                    value2MinTypMax.Min = save;
                }

                ValueString = MFilterOperatorHelper.DetermineDisplayStringFromValue(ColumnDef, valueMinTypMax.Min);
                Value2String = MFilterOperatorHelper.DetermineDisplayStringFromValue(ColumnDef, value2MinTypMax.Min);

                Operator = MFilterOperatorHelper.DetermineOperator(ColumnDef, ValueString, Value2String);

                // swap typs if out of order
                if (valueMinTypMax.Typ != null && value2MinTypMax.Typ != null && valueMinTypMax.Typ > value2MinTypMax.Typ)
                {
                    var save = valueMinTypMax.Typ;
                    valueMinTypMax.Typ = value2MinTypMax.Typ;
                    value2MinTypMax.Typ = save;
                }

                TypValueString = MFilterOperatorHelper.DetermineDisplayStringFromValue(ColumnDef, valueMinTypMax.Typ);
                TypValue2String = MFilterOperatorHelper.DetermineDisplayStringFromValue(ColumnDef, value2MinTypMax.Typ);

                TypOperator = MFilterOperatorHelper.DetermineOperator(ColumnDef, TypValueString, TypValue2String);

                // swap max if out of order
                if (valueMinTypMax.Max != null && value2MinTypMax.Max != null && valueMinTypMax.Max > value2MinTypMax.Max)
                {
                    var save = valueMinTypMax.Max;
                    valueMinTypMax.Max = value2MinTypMax.Max;
                    value2MinTypMax.Max = save;
                }

                MaxValueString = MFilterOperatorHelper.DetermineDisplayStringFromValue(ColumnDef, valueMinTypMax.Max);
                MaxValue2String = MFilterOperatorHelper.DetermineDisplayStringFromValue(ColumnDef, value2MinTypMax.Max);

                MaxOperator = MFilterOperatorHelper.DetermineOperator(ColumnDef, MaxValueString, MaxValue2String);
            }
            else
            {
                // Each check swaps only when both values have the same type. A long paired with a
                // double, or a DateTime paired with MinValue, is left unordered.
                ValidateDateTimeOrder();

                ValidateLongOrder();

                ValidateDoubleOrder();

                // Strings are taken after the swaps so the lower bound always goes to ValueString.
                ValueString = MFilterOperatorHelper.DetermineDisplayStringFromValue(ColumnDef, Value);
                Value2String = MFilterOperatorHelper.DetermineDisplayStringFromValue(ColumnDef, Value2);

                Operator = MFilterOperatorHelper.DetermineOperator(ColumnDef, ValueString, Value2String);
            }
        }

        private void ValidateDateTimeOrder()
        {
            // swap between dates if out of order
            if (Value is DateTime valueDateTime && Value2 is DateTime value2DateTime)
            {
                // MinValue stands for an empty date, so a one-sided date range is never swapped.
                if (valueDateTime != DateTime.MinValue && value2DateTime != DateTime.MinValue && valueDateTime > value2DateTime)
                {
                    var save = Value;
                    Value = Value2;
                    Value2 = save;
                }
            }
        }

        private void ValidateLongOrder()
        {
            // swap between longs if out of order
            if (Value is long valueLong && Value2 is long value2Long)
            {
                if (valueLong > value2Long)
                {
                    var save = Value;
                    Value = Value2;
                    Value2 = save;
                }
            }
        }

        private void ValidateDoubleOrder()
        {
            // swap between doubles if out of order
            if (Value is double valueDouble && Value2 is double value2Double)
            {
                if (valueDouble > value2Double)
                {
                    var save = Value;
                    Value = Value2;
                    Value2 = save;
                }
            }
        }
    }
}
