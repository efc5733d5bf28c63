// Stand-in for the outside T-SQL-to-HANA converter: rewrites, rule by rule, the T-SQL forms that the framework's own queries use.
using System;
using System.Collections.Generic;
using System.Text;

namespace Elderix.TSQLToHANA
{
    public static class Converter
    {
        private enum TokenKind { Space, Literal, Quoted, Parameter, Number, Word, Symbol }

        private struct Token
        {
            public TokenKind Kind;
            public string Text;
        }

        // Words that stay as written when identifiers are quoted.
        private static readonly HashSet<string> Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SELECT", "DISTINCT", "TOP", "FROM", "WHERE", "AND", "OR", "NOT", "AS", "ON", "JOIN", "INNER", "LEFT",
            "RIGHT", "OUTER", "CROSS", "ORDER", "GROUP", "BY", "HAVING", "ASC", "DESC", "IN", "IS", "NULL", "LIKE",
            "BETWEEN", "EXISTS", "CASE", "WHEN", "THEN", "ELSE", "END", "UNION", "ALL", "INSERT", "INTO", "VALUES",
            "UPDATE", "SET", "DELETE", "DECLARE", "INT", "INTEGER", "NVARCHAR", "VARCHAR", "DECIMAL"
        };

        public static string ConvertToHANA(string tsql)
        {
            return ConvertToHANA(tsql, true, false);
        }

        /// <param name="quoteIdentifiers">Table, column and alias names go in double quotes as written, which keeps their casing.</param>
        /// <param name="replaceParameterDeclaration">@name becomes a script variable: name after DECLARE, :name elsewhere.</param>
        public static string ConvertToHANA(string tsql, bool quoteIdentifiers, bool replaceParameterDeclaration)
        {
            var tokens = Tokenize(tsql);
            var result = new StringBuilder();
            var limits = new Dictionary<int, string>();
            var depth = 0;

            for (var i = 0; i < tokens.Count; i++)
            {
                var token = tokens[i];
                var nextIndex = Significant(tokens, i, 1);
                var previous = At(tokens, Significant(tokens, i, -1));
                var next = At(tokens, nextIndex);

                switch (token.Kind)
                {
                    case TokenKind.Literal:
                        // A string used as a column alias ("AS 'Table'") becomes a quoted name.
                        result.Append(IsWord(previous, "AS") ? Quote(Unquote(token.Text)) : token.Text);
                        break;

                    case TokenKind.Parameter:
                        if (replaceParameterDeclaration && !token.Text.StartsWith("@@"))
                        {
                            result.Append(IsWord(previous, "DECLARE") ? "" : ":").Append(token.Text.Substring(1));
                        }
                        else
                        {
                            result.Append(token.Text);
                        }
                        break;

                    case TokenKind.Word:
                        if (IsWord(token, "TOP") && (IsWord(previous, "SELECT") || IsWord(previous, "DISTINCT")) &&
                            next?.Kind == TokenKind.Number)
                        {
                            // "SELECT TOP n ..." becomes "SELECT ... LIMIT n" at the end of this SELECT.
                            limits[depth] = next.Value.Text;
                            i = nextIndex;
                            if (i + 1 < tokens.Count && tokens[i + 1].Kind == TokenKind.Space)
                            {
                                i++;
                            }
                        }
                        else if (next?.Text == "(")
                        {
                            result.Append(IsWord(token, "ISNULL") ? "IFNULL" : token.Text);
                        }
                        else if (quoteIdentifiers && !Keywords.Contains(token.Text))
                        {
                            result.Append(Quote(token.Text));
                        }
                        else
                        {
                            result.Append(token.Text);
                        }
                        break;

                    case TokenKind.Symbol:
                        switch (token.Text)
                        {
                            case "(":
                                depth++;
                                result.Append(token.Text);
                                break;
                            case ")":
                                AppendLimit(result, limits, depth);
                                depth--;
                                result.Append(token.Text);
                                break;
                            case ";":
                                AppendLimit(result, limits, depth);
                                result.Append(token.Text);
                                break;
                            case "+":
                                // String concatenation: a plus next to a string literal.
                                result.Append(previous?.Kind == TokenKind.Literal || next?.Kind == TokenKind.Literal ? "||" : "+");
                                break;
                            default:
                                result.Append(token.Text);
                                break;
                        }
                        break;

                    default:
                        result.Append(token.Text);
                        break;
                }
            }

            AppendLimit(result, limits, depth);
            return result.ToString();
        }

        /// <summary>
        /// The stand-in has no database client, so names keep the casing they are written in.
        /// </summary>
        public static string ConverToHanaWithCasingCorrection(string tsql, bool quoteIdentifiers, string server, string database,
            string userName, string password)
        {
            return ConvertToHANA(tsql, quoteIdentifiers, false);
        }

        /// <summary>
        /// The stand-in has no database client, so names keep the casing they are written in.
        /// </summary>
        public static string ConverToHanaWithCasingCorrection(string tsql, bool quoteIdentifiers, bool replaceParameterDeclaration,
            string server, string database, string userName, string password)
        {
            return ConvertToHANA(tsql, quoteIdentifiers, replaceParameterDeclaration);
        }

        private static void AppendLimit(StringBuilder result, Dictionary<int, string> limits, int depth)
        {
            if (!limits.TryGetValue(depth, out var limit))
            {
                return;
            }

            while (result.Length > 0 && char.IsWhiteSpace(result[result.Length - 1]))
            {
                result.Length--;
            }

            result.Append(" LIMIT ").Append(limit);
            limits.Remove(depth);
        }

        private static int Significant(List<Token> tokens, int index, int step)
        {
            var i = index + step;
            while (i >= 0 && i < tokens.Count && tokens[i].Kind == TokenKind.Space)
            {
                i += step;
            }

            return i;
        }

        private static Token? At(List<Token> tokens, int index)
        {
            return index >= 0 && index < tokens.Count ? tokens[index] : (Token?)null;
        }

        private static bool IsWord(Token? token, string word)
        {
            return token?.Kind == TokenKind.Word && string.Equals(token.Value.Text, word, StringComparison.OrdinalIgnoreCase);
        }

        private static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        private static string Unquote(string literal)
        {
            var start = literal.IndexOf('\'') + 1;
            return literal.Substring(start, literal.Length - start - 1).Replace("''", "'");
        }

        private static List<Token> Tokenize(string sql)
        {
            var tokens = new List<Token>();
            var i = 0;

            while (i < sql.Length)
            {
                var c = sql[i];
                var start = i;
                TokenKind kind;

                if (char.IsWhiteSpace(c))
                {
                    while (i < sql.Length && char.IsWhiteSpace(sql[i])) i++;
                    kind = TokenKind.Space;
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < sql.Length && sql[i + 1] == '\''))
                {
                    i = Closing(sql, sql.IndexOf('\'', i) + 1, '\'');
                    kind = TokenKind.Literal;
                }
                else if (c == '"')
                {
                    i = Closing(sql, i + 1, '"');
                    kind = TokenKind.Quoted;
                }
                else if (c == '[')
                {
                    // [name] becomes "name".
                    i = Closing(sql, i + 1, ']');
                    var name = sql.Substring(start + 1, Math.Max(0, i - start - 2)).Replace("]]", "]");
                    tokens.Add(new Token { Kind = TokenKind.Quoted, Text = Quote(name) });
                    continue;
                }
                else if (c == '@')
                {
                    while (i < sql.Length && sql[i] == '@') i++;
                    while (i < sql.Length && IsWordChar(sql[i])) i++;
                    kind = TokenKind.Parameter;
                }
                else if (char.IsDigit(c))
                {
                    while (i < sql.Length && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
                    kind = TokenKind.Number;
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    while (i < sql.Length && IsWordChar(sql[i])) i++;
                    kind = TokenKind.Word;
                }
                else
                {
                    i++;
                    kind = TokenKind.Symbol;
                }

                tokens.Add(new Token { Kind = kind, Text = sql.Substring(start, i - start) });
            }

            return tokens;
        }

        /// <summary>
        /// Index after the closing quote that starts at <paramref name="from"/>; a doubled quote is part of the text.
        /// </summary>
        private static int Closing(string sql, int from, char quote)
        {
            var i = from;
            while (i < sql.Length)
            {
                if (sql[i] == quote)
                {
                    if (i + 1 < sql.Length && sql[i + 1] == quote)
                    {
                        i += 2;
                        continue;
                    }

                    return i + 1;
                }

                i++;
            }

            return sql.Length;
        }

        private static bool IsWordChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '#';
        }
    }
}
