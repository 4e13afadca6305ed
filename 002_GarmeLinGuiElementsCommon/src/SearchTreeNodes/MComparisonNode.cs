using System;
using System.Collections.Generic;

namespace GarmeLin.GuiElements.Common.SearchTreeNodes
{
    /// <summary>
    /// [column] operator operand, where the operand is a constant or another [column].
    /// </summary>
    public class MComparisonNode : MFilterNode
    {
        private readonly string _column;
        private readonly string _operator;
        private readonly string _otherColumn;
        private readonly object _constant;

        public MComparisonNode(string columnToken, string comparisonOperator, string operandToken)
        {
            _column = MFilterEvaluator.ExtractColumn(columnToken);
            _operator = comparisonOperator;
            if (MFilterEvaluator.IsColumn(operandToken))
                _otherColumn = MFilterEvaluator.ExtractColumn(operandToken);
            else
                _constant = ParseConstant(operandToken);
        }

        /// <summary>
        /// A quoted token gives its text, a number token a decimal, any other token itself.
        /// </summary>
        public static object ParseConstant(string token)
        {
            if (MFilterEvaluator.IsQuoted(token))
                return MFilterEvaluator.ExtractQuoted(token);
            if (decimal.TryParse(token, out decimal number))
                return number;
            return token;
        }

        /// <summary>
        /// Two values that both read as numbers compare as numbers, anything else as text ignoring
        /// case; a missing column reads as null.
        /// </summary>
        public override bool IsMatch(IDictionary<string, object> row)
        {
            row.TryGetValue(_column, out object left);
            object right = _constant;
            if (_otherColumn != null)
                row.TryGetValue(_otherColumn, out right);

            string leftText = ToText(left);
            string rightText = ToText(right);
            int comparison = decimal.TryParse(leftText, out decimal leftNumber) && decimal.TryParse(rightText, out decimal rightNumber)
                ? leftNumber.CompareTo(rightNumber)
                : string.Compare(leftText, rightText, StringComparison.OrdinalIgnoreCase);

            switch (_operator)
            {
                case MFilterEvaluator.OPERATOR_EQ: return comparison == 0;
                case MFilterEvaluator.OPERATOR_NEQ: return comparison != 0;
                case MFilterEvaluator.OPERATOR_LT: return comparison < 0;
                case MFilterEvaluator.OPERATOR_GT: return comparison > 0;
                case MFilterEvaluator.OPERATOR_LE: return comparison <= 0;
                default: return comparison >= 0;
            }
        }
    }
}
