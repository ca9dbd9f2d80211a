/*
 * Turns a guided-routine expression string into a value in two passes. Tokenise splits the text
 * into tokens. The nested Parser then walks those tokens by recursive descent, with one method per
 * precedence level, and computes each value as it goes instead of building a tree. Values are only
 * long, double, string or bool, and the static helpers Arithmetic, AreEqual, Compare and ToBool
 * decide how mixed types combine. CallFunction handles $Sleep itself and offers every other call
 * to the static AdditionalFunction event, which every caller shares. Syntax and type errors are
 * thrown as Exception with a message naming the problem.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.ExpressionEvaluation
{
    /// <summary>
    /// Evaluates the expressions of guided routines once their variables have been substituted:
    /// numbers, quoted strings, true/false, + - * / %, comparisons (== = != &lt;&gt; &lt; &gt; &lt;= &gt;=),
    /// ! &amp;&amp; || (and, or, not), brackets and function calls. $Sleep(ms) waits; any other
    /// function is offered to AdditionalFunction handlers.
    /// </summary>
    public static class ExpressionEval
    {
        /// <summary>
        /// This event is static, so a handler added here sees calls from every expression evaluated
        /// in the process. All handlers get the same args object, so a later handler can overwrite
        /// an earlier one's ReturnValue.
        /// </summary>
        public static event AdditionalFunctionEventHandler AdditionalFunction;

        /// <summary>
        /// Returns a long, double, string or bool. A null or blank expression leaves no tokens, so
        /// parsing throws "Incomplete expression".
        /// </summary>
        public static object Evaluate(string expression)
        {
            Parser parser = new Parser(Tokenise(expression ?? string.Empty));
            object result = parser.ParseOr();
            // ParseOr stops at the first token it cannot use. Leftover tokens, such as the ")" in
            // "1)", therefore mean a malformed expression and are reported here.
            if (parser.Position < parser.Tokens.Count)
            {
                throw new Exception("Unexpected '" + parser.Tokens[parser.Position] + "' in expression: " + expression);
            }
            return result;
        }

        /// <summary>
        /// The result goes through ToBool. A number counts as true when non-zero, and a string must
        /// read true or false or this throws.
        /// </summary>
        public static bool EvaluateBool(string expression)
        {
            return ToBool(Evaluate(expression));
        }

        /// <summary>
        /// Produces string literals (quotes kept), number runs, names, and one- or two-character
        /// operators. Any other character, such as a lone &amp; or |, throws.
        /// </summary>
        private static List<string> Tokenise(string text)
        {
            List<string> tokens = new List<string>();
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '"')
                {
                    // There are no escapes: the literal ends at the next double quote, so a string
                    // cannot contain one.
                    int end = text.IndexOf('"', i + 1);
                    if (end < 0) throw new Exception("Unterminated string in expression: " + text);
                    tokens.Add(text.Substring(i, end - i + 1));
                    i = end + 1;
                }
                else if (char.IsDigit(c) || (c == '.' && i + 1 < text.Length && char.IsDigit(text[i + 1])))
                {
                    // Letters are taken into the run so that hex such as 0x1F stays one token. An
                    // exponent sign is not taken, so 1e-5 becomes the tokens 1e, - and 5.
                    int start = i;
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '.')) i++;
                    tokens.Add(text.Substring(start, i - start));
                }
                else if (char.IsLetter(c) || c == '_' || c == '$' || c == '@')
                {
                    // Names may hold dots, $ and @, so $Sleep stays one token. The words and, or,
                    // not, true and false also come through here and are recognised only by the
                    // parser.
                    int start = i;
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '$' || text[i] == '@' || text[i] == '.')) i++;
                    tokens.Add(text.Substring(start, i - start));
                }
                else
                {
                    // Two-character operators are tried first so that "<=" is not split into "<"
                    // and "=".
                    string two = i + 1 < text.Length ? text.Substring(i, 2) : null;
                    if (two == "==" || two == "!=" || two == "<>" || two == "<=" || two == ">=" || two == "&&" || two == "||")
                    {
                        tokens.Add(two);
                        i += 2;
                    }
                    else if ("+-*/%<>=!(),".IndexOf(c) >= 0)
                    {
                        tokens.Add(c.ToString());
                        i++;
                    }
                    else
                    {
                        throw new Exception("Unexpected character '" + c + "' in expression: " + text);
                    }
                }
            }
            return tokens;
        }

        /// <summary>
        /// Precedence runs from lowest to highest: || and or, &amp;&amp; and and, equality,
        /// relational, + and -, * / %, unary, then primary. Each binary level loops, so operators
        /// within a level are left-associative: 8 - 3 - 2 gives 3.
        /// </summary>
        private class Parser
        {
            public readonly List<string> Tokens;
            public int Position;

            public Parser(List<string> tokens)
            {
                Tokens = tokens;
            }

            private string Peek()
            {
                return Position < Tokens.Count ? Tokens[Position] : null;
            }

            /// <summary>
            /// Consumes the next token only if it matches one of the options, ignoring case so that
            /// the word operators match in any case.
            /// </summary>
            private bool Accept(params string[] options)
            {
                string token = Peek();
                foreach (string option in options)
                {
                    if (string.Equals(token, option, StringComparison.OrdinalIgnoreCase))
                    {
                        Position++;
                        return true;
                    }
                }
                return false;
            }

            public object ParseOr()
            {
                object left = ParseAnd();
                // Both operands are always parsed and evaluated, so function calls on the right
                // run even when the left already decides the result. Only the ToBool of the right
                // value is skipped once the left is true.
                while (Accept("||", "or"))
                {
                    object right = ParseAnd();
                    left = ToBool(left) || ToBool(right);
                }
                return left;
            }

            private object ParseAnd()
            {
                object left = ParseEquality();
                while (Accept("&&", "and"))
                {
                    object right = ParseEquality();
                    left = ToBool(left) && ToBool(right);
                }
                return left;
            }

            private object ParseEquality()
            {
                object left = ParseRelational();
                while (true)
                {
                    string op = Peek();
                    // A single "=" compares exactly like "==", so "x = 1" is a test, not an
                    // assignment.
                    if (Accept("==", "="))
                        left = AreEqual(left, ParseRelational());
                    else if (Accept("!=", "<>"))
                        left = !AreEqual(left, ParseRelational());
                    else
                        return left;
                }
            }

            private object ParseRelational()
            {
                object left = ParseAdditive();
                while (true)
                {
                    // The token is peeked before Accept consumes it so that the switch below knows
                    // which operator matched.
                    string op = Peek();
                    if (!Accept("<", ">", "<=", ">="))
                        return left;
                    // Compare orders two numbers by value and anything else as ordinal strings. So
                    // "10" < 9 is true, because the string "10" sorts before "9".
                    int comparison = Compare(left, ParseAdditive());
                    switch (op)
                    {
                        case "<": left = comparison < 0; break;
                        case ">": left = comparison > 0; break;
                        case "<=": left = comparison <= 0; break;
                        default: left = comparison >= 0; break;
                    }
                }
            }

            private object ParseAdditive()
            {
                object left = ParseMultiplicative();
                while (true)
                {
                    if (Accept("+"))
                    {
                        object right = ParseMultiplicative();
                        // If either side is a string, + concatenates the invariant forms: "v" +
                        // 2.5 gives "v2.5". Otherwise both sides must be numbers.
                        if (left is string || right is string)
                            left = Convert.ToString(left, CultureInfo.InvariantCulture) + Convert.ToString(right, CultureInfo.InvariantCulture);
                        else
                            left = Arithmetic(left, right, '+');
                    }
                    else if (Accept("-"))
                        left = Arithmetic(left, ParseMultiplicative(), '-');
                    else
                        return left;
                }
            }

            private object ParseMultiplicative()
            {
                object left = ParseUnary();
                while (true)
                {
                    string op = Peek();
                    if (!Accept("*", "/", "%"))
                        return left;
                    left = Arithmetic(left, ParseUnary(), op[0]);
                }
            }

            private object ParseUnary()
            {
                if (Accept("!", "not"))
                    return !ToBool(ParseUnary());
                // Negation is computed as 0 - x, so a long stays long and a double stays double.
                // Negating a string throws because Arithmetic needs numbers.
                if (Accept("-"))
                    return Arithmetic(0L, ParseUnary(), '-');
                if (Accept("+"))
                    return ParseUnary();
                return ParsePrimary();
            }

            private object ParsePrimary()
            {
                string token = Peek();
                if (token == null)
                    throw new Exception("Incomplete expression");
                // The token is consumed before it is classified, so for a name the token checked
                // for "(" below is the one after it.
                Position++;
                if (token == "(")
                {
                    object value = ParseOr();
                    Expect(")");
                    return value;
                }
                // Tokenise only yields a token starting with a quote once the closing quote is
                // found, so dropping the first and last characters leaves the contents.
                if (token.StartsWith("\""))
                    return token.Substring(1, token.Length - 2);
                if (char.IsDigit(token[0]) || token[0] == '.')
                    return ParseNumber(token);
                if (string.Equals(token, "true", StringComparison.OrdinalIgnoreCase))
                    return true;
                if (string.Equals(token, "false", StringComparison.OrdinalIgnoreCase))
                    return false;
                // A name followed by "(" is a call whose arguments are full expressions separated
                // by commas; "f()" passes none. A bare name with no "(" after it falls through and
                // throws.
                if (Accept("("))
                {
                    List<object> parameters = new List<object>();
                    if (!Accept(")"))
                    {
                        do
                        {
                            parameters.Add(ParseOr());
                        } while (Accept(","));
                        Expect(")");
                    }
                    return CallFunction(token, parameters.ToArray());
                }
                throw new Exception("Unknown name in expression: " + token);
            }

            private void Expect(string token)
            {
                if (!Accept(token))
                    throw new Exception("Expected '" + token + "' in expression");
            }
        }

        /// <summary>
        /// $Sleep (any case) with exactly one argument blocks the calling thread for that many
        /// milliseconds and returns true. Any other name, including $Sleep with another argument
        /// count, goes to the AdditionalFunction handlers with a null sender.
        /// </summary>
        private static object CallFunction(string name, object[] parameters)
        {
            if (string.Equals(name, "$Sleep", StringComparison.OrdinalIgnoreCase) && parameters.Length == 1)
            {
                Thread.Sleep(Convert.ToInt32(parameters[0], CultureInfo.InvariantCulture));
                return true;
            }
            AdditionalFunctionEventArgs args = new AdditionalFunctionEventArgs(name, parameters);
            AdditionalFunctionEventHandler handler = AdditionalFunction;
            if (handler != null)
            {
                handler(null, args);
            }
            // A null ReturnValue is read as "no handler knew the function", so a handler cannot
            // return null as a result.
            if (args.ReturnValue == null)
            {
                throw new Exception("Unknown function in expression: " + name);
            }
            return args.ReturnValue;
        }

        /// <summary>
        /// Hex ("0x" in either case) and plain integers become long; anything else becomes double.
        /// For example, "0x10" gives 16, and "1e3" gives 1000.0 because NumberStyles.Integer
        /// rejects the exponent.
        /// </summary>
        private static object ParseNumber(string token)
        {
            long integer;
            if (token.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                return Convert.ToInt64(token.Substring(2), 16);
            if (long.TryParse(token, NumberStyles.Integer, CultureInfo.InvariantCulture, out integer))
                return integer;
            return double.Parse(token, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private static bool IsNumber(object value)
        {
            return value is long || value is double;
        }

        private static object Arithmetic(object left, object right, char op)
        {
            if (!IsNumber(left) || !IsNumber(right))
                throw new Exception("Operator '" + op + "' needs numbers");
            // Two longs use integer arithmetic, so 7 / 2 gives 3 and dividing by zero throws
            // DivideByZeroException.
            if (left is long && right is long)
            {
                long a = (long)left, b = (long)right;
                switch (op)
                {
                    case '+': return a + b;
                    case '-': return a - b;
                    case '*': return a * b;
                    case '/': return a / b;
                    default: return a % b;
                }
            }
            // If either operand is a double, both become double: 7 / 2.0 gives 3.5, and 1 / 0.0
            // gives infinity rather than throwing.
            double x = Convert.ToDouble(left), y = Convert.ToDouble(right);
            switch (op)
            {
                case '+': return x + y;
                case '-': return x - y;
                case '*': return x * y;
                case '/': return x / y;
                default: return x % y;
            }
        }

        /// <summary>
        /// Numbers compare by value, so 1 == 1.0 is true. If one side is bool, both sides go
        /// through ToBool, so 1 == true and "True" == true are true. Otherwise the invariant string
        /// forms are compared case-sensitively, so "5" == 5 is true but "a" == "A" is false.
        /// </summary>
        private static bool AreEqual(object left, object right)
        {
            if (IsNumber(left) && IsNumber(right))
                return Convert.ToDouble(left) == Convert.ToDouble(right);
            if (left is bool || right is bool)
                return ToBool(left) == ToBool(right);
            return string.Equals(Convert.ToString(left, CultureInfo.InvariantCulture), Convert.ToString(right, CultureInfo.InvariantCulture));
        }

        private static int Compare(object left, object right)
        {
            if (IsNumber(left) && IsNumber(right))
                return Convert.ToDouble(left).CompareTo(Convert.ToDouble(right));
            return string.CompareOrdinal(Convert.ToString(left, CultureInfo.InvariantCulture), Convert.ToString(right, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Strings are parsed by bool.TryParse, which accepts true or false in any case. A value
        /// that is not bool, number or such a string throws.
        /// </summary>
        private static bool ToBool(object value)
        {
            if (value is bool)
                return (bool)value;
            if (IsNumber(value))
                return Convert.ToDouble(value) != 0;
            bool result;
            if (bool.TryParse(Convert.ToString(value), out result))
                return result;
            throw new Exception("Not a true/false value: " + value);
        }
    }
}
