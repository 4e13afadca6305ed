/*
 * Turns a filter expression into a tree of filter nodes wrapped in an MCompiledFilter, and reports
 * problems as resource texts through an out error with a null result. Compile runs the stages in
 * order: ValidateQuotes on the raw text, Tokenize, ValidateTokens, then a recursive descent from
 * ParseOr through ParseAnd and ParseNot to ParsePrimary, where NOT binds tighter than AND and AND
 * tighter than OR. The parse stages share one token list and an index passed by reference, and
 * each returns as soon as error is set. NormalizeExpression reuses Tokenize to rewrite text with
 * canonical spacing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using GarmeLin.GuiElements.Common.SearchTreeNodes;
using GarmeLin.Utils;

namespace GarmeLin.GuiElements.Common
{
    public static class MFilterEvaluator
    {
        private const string OPERATOR_AND = "AND";
        private const string OPERATOR_OR = "OR";
        private const string OPERATOR_NOT = "NOT";
        /// <summary>
        /// == and != are accepted as input, but NormalizeOperator rewrites them to = and &lt;&gt;
        /// during tokenizing, so the parser sees only the short forms.
        /// </summary>
        public const string OPERATOR_EQ = "=";
        public const string OPERATOR_EQ2 = "==";
        public const string OPERATOR_NEQ = "<>";
        public const string OPERATOR_NEQ2 = "!=";
        public const string OPERATOR_LT = "<";
        public const string OPERATOR_GT = ">";
        public const string OPERATOR_LE = "<=";
        public const string OPERATOR_GE = ">=";
        private const string PARENTHESIS_OPEN = "(";
        private const string PARENTHESIS_CLOSE = ")";
        private const string STR_QUOTE_MARK = "\"";
        private const string STR_ASTERIX = "*";
        private const string STR_COLUMN_BEGIN = "[";
        private const string STR_COLUMN_END = "]";

        /// <summary>
        /// Rebuilds the text from its tokens with single spaces, no space after an opening or
        /// before a closing parenthesis, and keywords in upper case: ( a  and b) becomes (a AND b),
        /// and x = = 5 becomes x = 5. Null or blank input comes back as given.
        /// </summary>
        public static string NormalizeExpression(string expression)
        {
            if (string.IsNullOrWhiteSpace(expression))
                return expression;

            List<string> tokens = Tokenize(expression);
            StringBuilder sb = new();

            for (int i = 0; i < tokens.Count; ++i)
            {
                string token = tokens[i];

                if (token.EqualsWithIgnoreCase(OPERATOR_AND) || token.EqualsWithIgnoreCase(OPERATOR_OR) || token.EqualsWithIgnoreCase(OPERATOR_NOT))
                    sb.Append(token.ToUpperInvariant());
                else
                    sb.Append(token);

                if (i < tokens.Count - 1)
                {
                    string next = tokens[i + 1];
                    if (token != PARENTHESIS_OPEN && next != PARENTHESIS_CLOSE)
                        sb.Append(' ');
                }
            }

            return sb.ToString().Trim();
        }

        /// <summary>
        /// An empty or blank expression yields a filter with a null root and no error. Any failure
        /// yields null with error set. Tokens left over after the top-level parse are rejected, so
        /// in a ) the ) is reported as unexpected.
        /// </summary>
        public static MCompiledFilter Compile(string expression, Dictionary<string, MFilterColumnType> schema, out string error)
        {
            error = null;

            if (string.IsNullOrWhiteSpace(expression))
                return new MCompiledFilter(null);

            // Quote parity is checked on the raw text because the tokenizer recognizes a quoted
            // string only when both quotes are present.
            if (!ValidateQuotes(expression, out error))
                return null;

            List<string> tokens = Tokenize(expression);

            if (!ValidateTokens(tokens, schema, out error))
                return null;

            int index = 0;
            MFilterNode root = ParseOr(tokens, ref index, out error);

            if (error != null)
                return null;

            if (index < tokens.Count)
            {
                error = StringUtil.GetResourceText("FilterErrorUnexpectedToken", tokens[index]);
                return null;
            }

            return new MCompiledFilter(root);
        }

        /// <summary>
        /// Splits the expression in three passes. Operators, keywords, parentheses, bracketed
        /// columns and quoted strings become their own tokens, and each run of other words is
        /// joined by single spaces: [Name] = "Bob" and not x  y gives [Name], =, "Bob", and, not, x
        /// y.
        /// </summary>
        public static List<string> Tokenize(string expression)
        {
            List<string> tokens = new();

            // Step 1: Match basic tokens (operators, parentheses, words, quoted strings)
            var matches = Regex.Matches(
                expression,
                @"""[^""]*""|\[[^\]]*\]|<=|>=|<>|!=|==|=|<|>|\(|\)|\bAND\b|\bOR\b|\bNOT\b|[^()\s]+",
                RegexOptions.IgnoreCase);

            // The pattern's alternatives are tried in order, so two-character operators win over
            // single ones and keywords win over the catch-all. The catch-all stops only at
            // whitespace and parentheses, so an operator written against a plain word, as in a=b,
            // stays inside one token.
            foreach (Match m in matches)
                tokens.Add(m.Value);

            // Step 2: Merge operators (e.g. < + = → <=)
            tokens = MergeOperators(tokens);

            // Step 3: Merge sequences of keywords into single constant
            List<string> finalTokens = new();
            List<string> buffer = new();
            // Anything that is not a keyword, operator, parenthesis, column or quoted string is
            // treated as free text and buffered.
            Func<string, bool> IsKeywordOrOperator = (t)
                => t.EqualsWithIgnoreCase(OPERATOR_AND) || t.EqualsWithIgnoreCase(OPERATOR_OR) || t.EqualsWithIgnoreCase(OPERATOR_NOT)
                   || t == PARENTHESIS_OPEN || t == PARENTHESIS_CLOSE || IsComparisonOperator(t) || IsColumn(t) || IsQuoted(t);

            foreach (var t in tokens)
            {
                if (IsKeywordOrOperator(t))
                {
                    if (buffer.Count > 0)
                    {
                        // A run of free words ends at the next structural token and is stored as
                        // one term, so x  y becomes the single term x y, which CompilePredicate
                        // matches as one string.
                        finalTokens.Add(string.Join(" ", buffer));
                        buffer.Clear();
                    }
                    finalTokens.Add(t);
                }
                else
                {
                    buffer.Add(t);
                }
            }

            // agar ada sisa buffer
            if (buffer.Count > 0)
            {
                finalTokens.Add(string.Join(" ", buffer));
            }

            return finalTokens;
        }

        /// <summary>
        /// Counts every double quote in the raw text. An odd count, as in "abc, means a string is
        /// left open.
        /// </summary>
        private static bool ValidateQuotes(string expression, out string error)
        {
            error = null;
            int quoteCount = 0;

            for (int i = 0; i < expression.Length; ++i)
            {
                if (expression[i] == '"')
                    quoteCount++;
            }

            if (quoteCount % 2 != 0)
            {
                error = StringUtil.GetResourceText("FilterErrorUnterminatedQuotedString");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks token-level rules before parsing: bracket syntax, no columns or comparison
        /// operators without a schema, known column names, an operator and an operand after each
        /// column with types that fit, and no leading AND or OR. A null schema allows free text
        /// only, and an empty list passes.
        /// </summary>
        private static bool ValidateTokens(List<string> tokens, Dictionary<string, MFilterColumnType> schema, out string error)
        {
            error = null;

            if (tokens == null || tokens.Count == 0)
                return true;

            bool isSchemaEnabed = (schema != null);

            if (!ValidateBrackets(tokens, out error))
                return false;

            // Jika tidak pakai schema
            // tidak boleh ada sintak operator dan kolom untuk filter perbandingan
            if (!isSchemaEnabed)
            {
                bool containsColumn = tokens.Any(t => IsColumn(t));
                bool containsComparison = tokens.Any(t => IsComparisonOperator(t));
                bool invalidCombination = containsColumn || containsComparison;

                if (invalidCombination)
                {
                    error = StringUtil.GetResourceText("FilterColumnCoparationNotAllowedInThisMode");
                    return false;
                }
            }

            for (int i = 0; i < tokens.Count; ++i)
            {
                string token = tokens[i];

                // Each column starts a triple of column, operator and operand, and the i += 2 at
                // the end of this block skips the triple as a whole.
                if (IsColumn(token))
                {
                    MFilterColumnType? leftType = null;

                    // Validasi column
                    if (isSchemaEnabed)
                    {
                        string colName = ExtractColumn(token);

                        // The lookup uses the trimmed bracket content, so [ Qty ] and [Qty] name
                        // the same key. How case is compared depends on the dictionary's comparer.
                        if (!schema.TryGetValue(colName, out var type))
                        {
                            error = StringUtil.GetResourceText("FilterUnknownColumn", colName);
                            return false;
                        }

                        leftType = type;
                    }

                    // harus ada operator sesudah kolom
                    if (i + 1 >= tokens.Count)
                    {
                        error = StringUtil.GetResourceText("FilterUnknownComparisonOperatorExpected");
                        return false;
                    }

                    string op = tokens[i + 1];
                    if (!IsComparisonOperator(op))
                    {
                        error = StringUtil.GetResourceText("FilterUnknownComparisonOperatorExpected");
                        return false;
                    }

                    // cek operator numeric hanya untuk Number
                    if (leftType == MFilterColumnType.String && IsNumericOperator(op))
                    {
                        // Ordering operators are refused for String columns, so [Name] < 5 fails
                        // when Name is declared String.
                        error = StringUtil.GetResourceText("FilterOperatorNotAllowedForColumn", op, token);
                        return false;
                    }

                    // harus ada operand setelah operator
                    if (i + 2 >= tokens.Count)
                    {
                        error = StringUtil.GetResourceText("FilterColumnOrConstantOperandExpected");
                        return false;
                    }

                    string rhs = tokens[i + 2];
                    bool rightIsColumn = IsColumn(rhs);
                    bool rightIsQuoted = IsQuoted(rhs);
                    bool rightIsNumber = TryParseNumber(rhs, out decimal _);

                    if (isSchemaEnabed)
                    {
                        if (rightIsColumn)
                        {
                            string rightColName = ExtractColumn(rhs);

                            if (!schema.TryGetValue(rightColName, out var rightType))
                            {
                                error = StringUtil.GetResourceText("FilterUnknownColumn", rightColName);
                                return false;
                            }

                            // Comparing two columns requires both to have the same declared type.
                            if (leftType != rightType)
                            {
                                error = StringUtil.GetResourceText("FilterColumnTypeMismatch", token, rhs);
                                return false;
                            }
                        }
                        else
                        {
                            // kolom Number harus bisa di-parse ke angka
                            if (leftType == MFilterColumnType.Number && !rightIsNumber)
                            {
                                // A quoted operand is let through even when it is not a number, so
                                // [Qty] = "abc" passes this check while [Qty] = abc does not.
                                if (!rightIsQuoted)
                                {
                                    error = StringUtil.GetResourceText("FilterInvalidNumericValue", rhs);
                                    return false;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (!rightIsColumn && !rightIsQuoted && !rightIsNumber)
                        {
                            error = StringUtil.GetResourceText("FilterColumnOrConstantOperandExpected");
                            return false;
                        }
                    }

                    // lewati operator & operand
                    i += 2;
                }
            }

            // Operator pada awal string
            if (tokens[0].EqualsWithIgnoreCase(OPERATOR_AND) || tokens[0].EqualsWithIgnoreCase(OPERATOR_OR))
            {
                // NOT may open an expression, but AND and OR need a left operand. This runs after
                // the column loop, so column errors are reported first.
                error = StringUtil.GetResourceText("FilterErrorOperatorWithoutFirstOperand", tokens[0]?.ToUpperInvariant());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Enclosing quotes are removed before parsing, so "5" counts as the number 5.
        /// decimal.TryParse uses the current culture, so the decimal separator follows the user's
        /// settings.
        /// </summary>
        private static bool TryParseNumber(string token, out decimal value)
        {
            value = 0;

            if (string.IsNullOrEmpty(token))
                return false;

            // Hilangkan quote mark yang dilampirkan. artinya angka dibaca sebagai string
            if (token.StartsWith(STR_QUOTE_MARK) && token.EndsWith(STR_QUOTE_MARK))
            {
                token = token.Substring(1, token.Length - 2);
            }

            return decimal.TryParse(token, out value);
        }

        /// <summary>
        /// Any token that starts with [ or ends with ] must be a complete column reference with a
        /// non-blank name and no inner brackets. An unclosed reference such as [Name = 5 produces
        /// the token [Name, which fails here.
        /// </summary>
        private static bool ValidateBrackets(List<string> tokens, out string error)
        {
            error = null;

            foreach (string token in tokens)
            {
                if (token.StartsWith(STR_COLUMN_BEGIN) || token.EndsWith(STR_COLUMN_END))
                {
                    // Validasi column harus berupa pasangan breket []
                    if (!token.StartsWith(STR_COLUMN_BEGIN) || !token.EndsWith(STR_COLUMN_END))
                    {
                        error = StringUtil.GetResourceText("FilterInvalidColumnSyntax");
                        return false;
                    }

                    // Kosong, tidak ada nama kolom
                    string name = token.Substring(1, token.Length - 2);
                    if (string.IsNullOrWhiteSpace(name))
                    {
                        error = StringUtil.GetResourceText("FilterInvalidColumnSyntax");
                        return false;
                    }

                    // Bracket di nested, tidak mungkin
                    if (name.Contains(STR_COLUMN_BEGIN) || name.Contains(STR_COLUMN_END))
                    {
                        error = StringUtil.GetResourceText("FilterInvalidColumnSyntax");
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Walks the node tree depth first and reports whether any comparison node is in it. Null
        /// and unrecognized node kinds count as none.
        /// </summary>
        private static bool ContainsComparisonNode(MFilterNode node)
        {
            if (node == null)
                return false;

            if (node is MComparisonNode)
                return true;

            if (node is MAndNode andNode)
                return ContainsComparisonNode(andNode.Left) || ContainsComparisonNode(andNode.Right);

            if (node is MOrNode orNode)
                return ContainsComparisonNode(orNode.Left) || ContainsComparisonNode(orNode.Right);

            if (node is MNotNode notNode)
                return ContainsComparisonNode(notNode.Inner);

            return false;
        }

        /// <summary>
        /// Joins two neighbouring tokens when together they spell &gt;=, &lt;=, ==, &lt;&gt; or !=,
        /// which covers operators split by whitespace, and passes every token through
        /// NormalizeOperator: &lt;, = gives &lt;=, and !, = gives &lt;&gt;.
        /// </summary>
        private static List<string> MergeOperators(List<string> tokens)
        {
            List<string> merged = new List<string>();

            for (int i = 0; i < tokens.Count; i++)
            {
                if (i < tokens.Count - 1)
                {
                    string combined = tokens[i] + tokens[i + 1];

                    // Jika gabungan valid operator
                    if (combined == OPERATOR_GE ||
                        combined == OPERATOR_LE ||
                        combined == OPERATOR_EQ2 ||
                        combined == OPERATOR_NEQ ||
                        combined == OPERATOR_NEQ2)
                    {
                        merged.Add(NormalizeOperator(combined));
                        i++; // skip next token
                        continue;
                    }
                }

                merged.Add(NormalizeOperator(tokens[i]));
            }

            return merged;
        }

        /// <summary>
        /// Maps the long equality forms to their short ones, == to = and != to &lt;&gt;, so later
        /// stages compare against one spelling.
        /// </summary>
        private static string NormalizeOperator(string op)
        {
            switch (op)
            {
                case OPERATOR_EQ2: return OPERATOR_EQ;
                case OPERATOR_NEQ2: return OPERATOR_NEQ;
                default: return op;
            }
        }

        /// <summary>
        /// Parses AND-groups separated by OR and chains them to the left: a OR b OR c becomes
        /// Or(Or(a, b), c). Because ParseAnd sits below, a OR b AND c becomes Or(a, And(b, c)).
        /// </summary>
        private static MFilterNode ParseOr(List<string> tokens, ref int index, out string error)
        {
            MFilterNode left = ParseAnd(tokens, ref index, out error);

            if (error != null)
                return null;

            while (index < tokens.Count && tokens[index].EqualsWithIgnoreCase(OPERATOR_OR))
            {
                if (index == 0)
                {
                    error = StringUtil.GetResourceText("FilterErrorOperatorWithoutFirstOperand", OPERATOR_OR);
                    return null;
                }

                index++;

                // A trailing OR, as in a OR, is an error rather than being ignored.
                if (index >= tokens.Count)
                {
                    error = StringUtil.GetResourceText("FilterErrorUnexpectedEndOfExpression");
                    return null;
                }
    
                MFilterNode right = ParseAnd(tokens, ref index, out error);

                if (error != null)
                    return null;

                MOrNode node = new MOrNode();
                node.Left = left;
                node.Right = right;
                left = node;
            }

            return left;
        }

        /// <summary>
        /// Uses the same left chaining as ParseOr one level down, joining NOT-level operands with
        /// AND: a AND b AND c becomes And(And(a, b), c).
        /// </summary>
        private static MFilterNode ParseAnd(List<string> tokens, ref int index, out string error)
        {
            error = null;

            MFilterNode left = ParseNot(tokens, ref index, out error);

            if (error != null)
                return null;

            while (index < tokens.Count && tokens[index].EqualsWithIgnoreCase(OPERATOR_AND))
            {
                if (index == 0)
                {
                    error = StringUtil.GetResourceText("FilterErrorOperatorWithoutFirstOperand", OPERATOR_AND);
                    return null;
                }

                index++;

                if (index >= tokens.Count)
                {
                    error = StringUtil.GetResourceText("FilterErrorUnexpectedEndOfExpression");
                    return null;
                }
    
                MFilterNode right = ParseNot(tokens, ref index, out error);

                if (error != null)
                    return null;

                MAndNode node = new MAndNode();
                node.Left = left;
                node.Right = right;
                left = node;
            }

            return left;
        }

        /// <summary>
        /// Consecutive NOTs cancel in pairs: NOT NOT a returns a unchanged, and NOT NOT NOT a
        /// returns one MNotNode around a. A NOT with nothing after it is an error.
        /// </summary>
        private static MFilterNode ParseNot(List<string> tokens, ref int index, out string error)
        {
            error = null;
            bool negate = false;

            while (index < tokens.Count && tokens[index].EqualsWithIgnoreCase(OPERATOR_NOT))
            {
                negate = !negate;
                index++;
            }

            if (index >= tokens.Count)
            {
                error = StringUtil.GetResourceText("FilterErrorUnexpectedEndOfExpression");
                return null;
            }

            MFilterNode inner = ParsePrimary(tokens, ref index, out error);

            if (error != null)
                return null;

            if (!negate)
                return inner;

            MNotNode notNode = new MNotNode();
            notNode.Inner = inner;

            return notNode;
        }

        /// <summary>
        /// Consumes one operand: a parenthesized group, a column comparison or a free-text term.
        /// Operators and a closing parenthesis are rejected where an operand is due.
        /// </summary>
        private static MFilterNode ParsePrimary(List<string> tokens, ref int index, out string error)
        {
            error = null;

            // ACQUIRE THE SEARCH TOKENS
            if (index >= tokens.Count)
            {
                error = StringUtil.GetResourceText("FilterErrorUnexpectedEndOfExpression");
                return null;
            }

            string token = tokens[index++];

            // Guard terhadap operator pada posisi operand pertama
            if (IsComparisonOperator(token) || token.EqualsWithIgnoreCase(OPERATOR_AND) || token.EqualsWithIgnoreCase(OPERATOR_OR))
            {
                error = StringUtil.GetResourceText("FilterErrorOperatorWithoutFirstOperand", token.ToUpperInvariant());
                return null;
            }

            // guard operator diakhir
            if (token == PARENTHESIS_CLOSE)
            {
                error = StringUtil.GetResourceText("FilterErrorUnexpectedEndOfExpression");
                return null;
            }

            // Parenthesis
            if (token == PARENTHESIS_OPEN)
            {
                // Kosong, tidak ada rumus didalamnya
                if (index < tokens.Count && tokens[index] == PARENTHESIS_CLOSE)
                {
                    // An empty group () becomes a term whose predicate returns true for every
                    // value.
                    index++;

                    // Toleransi kosong
                    return new MTermNode(v => true);
                }

                if (index >= tokens.Count)
                {
                    error = StringUtil.GetResourceText("FilterErrorUnexpectedEndOfExpression");
                    return null;
                }
    
                // The group content is parsed from the OR level again, so parentheses reset
                // precedence and can nest.
                MFilterNode node = ParseOr(tokens, ref index, out error);

                if (error != null)
                    return null;

                // Harus berpasangan
                if (index >= tokens.Count || tokens[index] != PARENTHESIS_CLOSE)
                {
                    // A group left open at the end, as in (a OR b, reports the end of the
                    // expression.
                    error = StringUtil.GetResourceText("FilterErrorUnexpectedEndOfExpression");
                    return null;
                }

                index++;

                return node;
            }

            // Pattern COLUMN COMPARISON_OPERATOR CONSTANT
            if (index < tokens.Count)
            {
                string comparisonOperator = tokens[index];

                // A comparison needs a column on the left. With a schema, a plain word followed by
                // an operator, as in a = 5, falls through to become a term, and Compile then
                // reports the = as unexpected.
                if (IsComparisonOperator(comparisonOperator) && IsColumn(token))
                {
                    index++;

                    // Read the consant token / or another column to compare
                    if (index >= tokens.Count)
                    {
                        error = StringUtil.GetResourceText("FilterErrorUnexpectedEndOfExpression");
                        return null;
                    }

                    string constantToken = tokens[index++];

                    // The operand must be a column or a constant that
                    // MComparisonNode.ParseConstant returns as a decimal. Quoted strings are also
                    // allowed, but only for = and <>, so [Name] < "x" is rejected here.
                    bool isConstantOk = MComparisonNode.ParseConstant(constantToken) is decimal;
                    bool isColumnOk = IsColumn(constantToken);
                    bool isQuotedStringOk = IsQuoted(constantToken);

                    bool isCompareConstantOrColumnOk = false;
                    if (comparisonOperator == OPERATOR_EQ || comparisonOperator == OPERATOR_NEQ)
                    {
                        isCompareConstantOrColumnOk = isColumnOk || isConstantOk || isQuotedStringOk;
                    }
                    else
                    {
                        isCompareConstantOrColumnOk = isColumnOk || isConstantOk;
                    }

                    if (!isCompareConstantOrColumnOk)
                    {
                        error = StringUtil.GetResourceText("FilterColumnOrConstantOperandExpected");
                        return null;
                    }

                    // Create comparison node
                    return new MComparisonNode(token, comparisonOperator, constantToken);
                }
            }

            // Kolom tanpa operator perbandingan
            if (IsColumn(token))
            {
                error = StringUtil.GetResourceText("FilterErrorUnexpectedEndOfExpression");
                return null;
            }
    
            // Term: Walaupun tanpa {column operator term} , tetap harus bisa berjalan 
            // misal: [kategori = A] [OR] (B C D E) [OR] [kategori = D] cari di kategori A atau di kategori D seluruh teks (B C D E)
            return new MTermNode(CompilePredicate(token));
        }

        /// <summary>
        /// Chooses the match rule from the token's shape, and the first rule that fits wins: ""
        /// matches null or empty values, "Bob" is compared with EqualsWithIgnoreCase, ab* matches
        /// values starting with ab, *ab matches values ending with ab, and any other token is
        /// tested with ContainsIgnoreCase.
        /// </summary>
        private static Func<string, bool> CompilePredicate(string token)
        {
            // Empty quoted token
            if (token == "\"\"")
            {
                return v => string.IsNullOrEmpty(v);
            }
    
            // Exact token
            if (IsQuoted(token))
            {
                // The quotes are stripped but spaces inside them are kept, so " Bob" requires the
                // value to be " Bob" with its leading space.
                string exact = token.Substring(1, token.Length - 2);
                return v => v.EqualsWithIgnoreCase(exact);
            }

            // Prefix_*
            if (token.EndsWith(STR_ASTERIX) && !token.StartsWith(STR_ASTERIX) && token.Length > 1)
            {
                string sub = token.Substring(0, token.Length - 1);
                return v => v.StartsWithIgnoreCase(sub);
            }

            // *_suffix
            if (token.StartsWith(STR_ASTERIX) && !token.EndsWith(STR_ASTERIX) && token.Length > 1)
            {
                string sub = token.Substring(1);
                return v => v.EndsWithIgnoreCase(sub);
            }
    
            // Contains
            return v => v.ContainsIgnoreCase(token);
        }

        /// <summary>
        /// A token is a column when it starts with [ and ends with ]. The content is not checked
        /// here; ValidateBrackets checks it.
        /// </summary>
        public static bool IsColumn(string token)
        {
            return token.StartsWith(STR_COLUMN_BEGIN) && token.EndsWith(STR_COLUMN_END);
        }

        /// <summary>
        /// Strips the brackets and trims: [ Qty ] gives Qty. The caller must pass a token that
        /// IsColumn accepts, because shorter input makes Substring throw.
        /// </summary>
        public static string ExtractColumn(string token)
        {
            return token.Substring(1, token.Length - 2).Trim();
        }

        /// <summary>
        /// The length check stops a lone quote character from counting as a quoted string in which
        /// one character is both the opening and the closing mark.
        /// </summary>
        public static bool IsQuoted(string token)
        {
            return token.Length >= 2 && token.StartsWith(STR_QUOTE_MARK)
                && token.EndsWith(STR_QUOTE_MARK);
        }

        /// <summary>
        /// Works like ExtractColumn but for quotes, and trims the inner text: " Bob " gives Bob.
        /// </summary>
        public static string ExtractQuoted(string token)
        {
            return token.Substring(1, token.Length - 2).Trim();
        }

        /// <summary>
        /// Accepts both spellings of equality and inequality, so it works on tokens before and
        /// after NormalizeOperator.
        /// </summary>
        private static bool IsComparisonOperator(string op)
        {
            return op == OPERATOR_LT || op == OPERATOR_GT || op == OPERATOR_LE
                || op == OPERATOR_GE || op == OPERATOR_EQ || op == OPERATOR_EQ2
                || op == OPERATOR_NEQ || op == OPERATOR_NEQ2;
        }

        /// <summary>
        /// These are the ordering operators, which ValidateTokens refuses on String columns.
        /// </summary>
        public static bool IsNumericOperator(string op)
        {
            return op == OPERATOR_LT || op == OPERATOR_GT || op == OPERATOR_LE
                || op == OPERATOR_GE;
        }
    }
}
