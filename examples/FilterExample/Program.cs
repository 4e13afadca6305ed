/*
 * The program exits with 1 when compiling fails and with 0 otherwise. The schema tells the
 * compiler each column's type, and the rows are plain name-to-value dictionaries that the compiled
 * filter reads by those same names.
 */
using System;
using System.Collections.Generic;
using GarmeLin.GuiElements.Common;

namespace FilterExample
{
    /// <summary>
    /// Compiles the filter text given on the command line against a small parts table and prints
    /// the rows that match, or the compile error.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // These keys must be the names the row dictionaries use, or a column lookup finds
            // nothing.
            var schema = new Dictionary<string, MFilterColumnType>
            {
                { "Name", MFilterColumnType.String },
                { "Package", MFilterColumnType.String },
                { "Stock", MFilterColumnType.Number },
                { "MinStock", MFilterColumnType.Number }
            };
            // Counts are ints. If a filter compares Stock with MinStock as numbers, only BC557 (4
            // < 10) and NE555 (0 < 5) have less stock than their minimum.
            var rows = new List<Dictionary<string, object>>
            {
                new Dictionary<string, object> { { "Name", "BC547" }, { "Package", "TO-92" }, { "Stock", 20 }, { "MinStock", 10 } },
                new Dictionary<string, object> { { "Name", "BC557" }, { "Package", "TO-92" }, { "Stock", 4 }, { "MinStock", 10 } },
                new Dictionary<string, object> { { "Name", "LM317" }, { "Package", "TO-220" }, { "Stock", 7 }, { "MinStock", 2 } },
                new Dictionary<string, object> { { "Name", "NE555" }, { "Package", "DIP-8" }, { "Stock", 0 }, { "MinStock", 5 } }
            };

            // The shell splits the filter into words, and joining them with single spaces rebuilds
            // one expression. With no arguments the expression is empty.
            string expression = string.Join(" ", args);
            // A null result is the failure signal, and the error text is printed only in that
            // case.
            MCompiledFilter filter = MFilterEvaluator.Compile(expression, schema, out string error);
            if (filter == null)
            {
                Console.WriteLine("Error: " + error);
                return 1;
            }

            // The expression is echoed in its normalized form, not as it was typed.
            Console.WriteLine("Filter: " + MFilterEvaluator.NormalizeExpression(expression));
            foreach (Dictionary<string, object> row in rows)
            {
                // The -8 format left-aligns Name and Package in eight characters, and the 4 format
                // right-aligns both counts in four.
                if (filter.IsMatch(row))
                    Console.WriteLine($"{row["Name"],-8}{row["Package"],-8}{row["Stock"],4}{row["MinStock"],4}");
            }
            return 0;
        }
    }
}
