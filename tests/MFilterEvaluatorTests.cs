/*
 * Checks MFilterEvaluator's filter language against four fixed rows: free terms that search every
 * value, [column] comparisons checked against a type schema, AND/OR/NOT with parentheses, and
 * readable error text. Compile gives either a filter or an error message through its out
 * parameter, and the helpers run the filter's IsMatch over the rows and return the matching names
 * in row order. NormalizeExpression is tested on its own.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeLin.GuiElements.Common;
using Xunit;

namespace Tests
{
    public class MFilterEvaluatorTests
    {
        /// <summary>
        /// The schema tells Compile which columns exist and whether each compares as text or as a
        /// number.
        /// </summary>
        private static readonly Dictionary<string, MFilterColumnType> Schema = new Dictionary<string, MFilterColumnType>
        {
            { "Name", MFilterColumnType.String },
            { "Package", MFilterColumnType.String },
            { "Stock", MFilterColumnType.Number },
            { "MinStock", MFilterColumnType.Number }
        };

        /// <summary>
        /// The rows are chosen so that each rule splits them: two TO-92 parts on either side of
        /// MinStock, one TO-220 part, and one part with a null Package and zero Stock.
        /// </summary>
        private static readonly List<Dictionary<string, object>> Rows = new List<Dictionary<string, object>>
        {
            new Dictionary<string, object> { { "Name", "BC547" }, { "Package", "TO-92" }, { "Stock", 20 }, { "MinStock", 10 } },
            new Dictionary<string, object> { { "Name", "BC557" }, { "Package", "TO-92" }, { "Stock", 4 }, { "MinStock", 10 } },
            new Dictionary<string, object> { { "Name", "LM317" }, { "Package", "TO-220" }, { "Stock", 7 }, { "MinStock", 2 } },
            new Dictionary<string, object> { { "Name", "NE555" }, { "Package", null }, { "Stock", 0 }, { "MinStock", 5 } }
        };

        private static string[] Matches(string expression, Dictionary<string, MFilterColumnType> schema)
        {
            MCompiledFilter filter = MFilterEvaluator.Compile(expression, schema, out string error);
            // The compile error becomes the assertion message, so an expression that fails shows
            // why.
            Assert.True(filter != null, error);
            return Rows.Where(filter.IsMatch).Select(r => (string)r["Name"]).ToArray();
        }

        private static string CompileError(string expression, Dictionary<string, MFilterColumnType> schema)
        {
            MCompiledFilter filter = MFilterEvaluator.Compile(expression, schema, out string error);
            Assert.Null(filter);
            return error;
        }

        [Fact]
        public void CompiledFilterMatchesRows()
        {
            MCompiledFilter filter = MFilterEvaluator.Compile("to-92 and [Stock] >= 5", Schema, out string error);

            Assert.Null(error);
            Assert.Equal(new[] { "BC547" }, Rows.Where(filter.IsMatch).Select(r => r["Name"]));
        }

        [Fact]
        public void BlankFilterMatchesEveryRow()
        {
            Assert.Equal(4, Matches("  ", Schema).Length);
        }

        /// <summary>
        /// "LM317 OR BC547 AND NE555" gives only LM317 because AND binds first, and no single row
        /// has both BC547 and NE555. "NOT BC AND TO-" reads as (NOT BC) AND TO-, which leaves
        /// LM317, since NE555 has no TO- value.
        /// </summary>
        [Theory]
        [InlineData("LM317 OR BC547 AND NE555", new[] { "LM317" })]
        [InlineData("(LM317 OR BC547) AND TO-220", new[] { "LM317" })]
        [InlineData("NOT BC AND TO-", new[] { "LM317" })]
        [InlineData("NOT NOT BC547", new[] { "BC547" })]
        [InlineData("NOT (BC OR LM)", new[] { "NE555" })]
        public void OrBindsLooserThanAndThanNot(string expression, string[] expected)
        {
            Assert.Equal(expected, Matches(expression, Schema));
        }

        /// <summary>
        /// Unquoted terms match part of any value regardless of case, with * standing for any run
        /// of characters. A quoted term must equal a whole value, so "TO" matches nothing, and ""
        /// matches NE555, whose only candidate value is its null Package. The plain term 55 is
        /// found in the names BC557 and NE555.
        /// </summary>
        [Theory]
        [InlineData("\"bc547\"", new[] { "BC547" })]
        [InlineData("\"TO\"", new string[0])]
        [InlineData("bc5*", new[] { "BC547", "BC557" })]
        [InlineData("*-220", new[] { "LM317" })]
        [InlineData("55", new[] { "BC557", "NE555" })]
        [InlineData("\"\"", new[] { "NE555" })]
        public void TermsMatchAnyValueOfTheRow(string expression, string[] expected)
        {
            Assert.Equal(expected, Matches(expression, Schema));
        }

        /// <summary>
        /// Number columns compare as numbers, even against a quoted "7" with =, while text columns
        /// compare ignoring case. == is accepted for = and &lt;&gt; for !=, and a column can be on
        /// the right when both columns share a type.
        /// </summary>
        [Theory]
        [InlineData("[Stock] > 5", new[] { "BC547", "LM317" })]
        [InlineData("[Stock] <= 4", new[] { "BC557", "NE555" })]
        [InlineData("[Stock] != 0", new[] { "BC547", "BC557", "LM317" })]
        [InlineData("[Stock] = \"7\"", new[] { "LM317" })]
        [InlineData("[Package] == \"to-220\"", new[] { "LM317" })]
        [InlineData("[Package] <> \"TO-92\"", new[] { "LM317", "NE555" })]
        [InlineData("[Stock] < [MinStock]", new[] { "BC557", "NE555" })]
        public void ComparisonsCompareNumbersAsNumbersAndTextIgnoringCase(string expression, string[] expected)
        {
            Assert.Equal(expected, Matches(expression, Schema));
        }

        /// <summary>
        /// A bare word after = on a text column and a quoted value after &gt; on a number column
        /// both get the same message; a bare non-number on a number column gets its own.
        /// </summary>
        [Theory]
        [InlineData("[Price] > 1", "Unknown column: Price")]
        [InlineData("[Stock] = [Name]", "Columns [Stock] and [Name] have different types and cannot be compared.")]
        [InlineData("[Name] > 3", "Operator > is not allowed for column [Name].")]
        [InlineData("[Stock] = many", "Invalid numeric value: many")]
        [InlineData("[Name] = BC547", "A column or a constant is expected after the comparison operator.")]
        [InlineData("[Stock] > \"5\"", "A column or a constant is expected after the comparison operator.")]
        public void SchemaChecksRefuseTheComparison(string expression, string expected)
        {
            Assert.Equal(expected, CompileError(expression, Schema));
        }

        [Fact]
        public void WithoutSchemaColumnComparisonsAreRefused()
        {
            // With a null schema, free terms still match but every [column] comparison is refused.
            Assert.Equal("Column comparisons are not allowed in this filter.", CompileError("[Stock] > 5", null));
            Assert.Equal(new[] { "BC547" }, Matches("bc547", null));
        }

        [Theory]
        [InlineData("\"BC547", "A quoted string is not terminated.")]
        [InlineData("BC547 )", "Unexpected token: )")]
        [InlineData("\"BC547\" \"TO-92\"", "Unexpected token: \"TO-92\"")]
        [InlineData("and BC547", "Operator AND has no first operand.")]
        [InlineData("BC547 AND", "Unexpected end of the filter expression.")]
        [InlineData("(BC547", "Unexpected end of the filter expression.")]
        [InlineData("[Stock", "Invalid column syntax: a column is written as [name].")]
        [InlineData("[Stock] BC547", "A comparison operator is expected after the column.")]
        [InlineData("[Stock] >", "A column or a constant is expected after the comparison operator.")]
        [InlineData("> 5", "Operator > has no first operand.")]
        public void InvalidExpressionsGiveReadableErrors(string expression, string expected)
        {
            Assert.Equal(expected, CompileError(expression, Schema));
        }

        /// <summary>
        /// Normalizing collapses the spacing, upper-cases the operators, writes == as = and != as
        /// &lt;&gt;, and keeps quoted text and the case of terms.
        /// </summary>
        [Theory]
        [InlineData("  red   car  or ( [Stock]>=5 )", "red car OR ([Stock] >= 5)")]
        [InlineData("not a and b", "NOT a AND b")]
        [InlineData("[Stock] == 5 or [Name] != \"x y\"", "[Stock] = 5 OR [Name] <> \"x y\"")]
        public void NormalizeExpressionRebuildsTheTokens(string expression, string expected)
        {
            Assert.Equal(expected, MFilterEvaluator.NormalizeExpression(expression));
        }
    }
}
