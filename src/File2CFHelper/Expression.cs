/*
 * Evaluates an expression string by recursive descent. Evaluate starts at Or, and each level calls
 * the next tighter one and loops over its own operators, so operators of one level group left to
 * right. Unary handles the prefix operators, parentheses (back to Or), numbers and names. All
 * methods share one position, pos, which only moves forward through Take and SkipBlanks. Errors
 * raise FormatException quoting the whole expression.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace File2CFHelper
{
    /// <summary>
    /// The arithmetic of a conversion rule: numbers, the rule's parameter names, parentheses, the
    /// unary - and ~, and the binary * / % + - &lt;&lt; &gt;&gt; &amp; ^ | with C# precedence.
    /// Values are doubles; the bit operators work on their integer parts.
    /// </summary>
    internal class Expression
    {
        private readonly string text;
        private readonly IDictionary<string, double> values;
        /// <summary>
        /// Index of the next unread character; it only grows.
        /// </summary>
        private int pos;

        private Expression(string text, IDictionary<string, double> values)
        {
            this.text = text;
            this.values = values;
        }

        public static double Evaluate(string text, IDictionary<string, double> values)
        {
            Expression e = new Expression(text, values);
            // Example with a=3: "(a + 1) << 2 | 1" gives 4 inside the parentheses, then 4 << 2 =
            // 16, then 16 | 1 = 17.
            double result = e.Or();
            e.SkipBlanks();
            // Text left after a complete expression is an error. Example: "1 2" reads 1, then
            // throws on "2".
            if (e.pos < e.text.Length)
                throw new FormatException("Unexpected '" + e.text.Substring(e.pos) + "' in rule expression '" + text + "'");
            return result;
        }

        private double Or()
        {
            double v = Xor();
            // Both sides are truncated toward zero before the bit operation, so 7.9 | 0 gives 7.
            while (Take("|"))
                v = (long)v | (long)Xor();
            return v;
        }

        private double Xor()
        {
            double v = And();
            while (Take("^"))
                v = (long)v ^ (long)And();
            return v;
        }

        private double And()
        {
            double v = Shift();
            while (Take("&"))
                v = (long)v & (long)Shift();
            return v;
        }

        private double Shift()
        {
            double v = Sum();
            while (true)
            {
                // The count is cast to int and C# uses only its low 6 bits for a long, so 1 << 65
                // gives 2.
                if (Take("<<"))
                    v = (long)v << (int)Sum();
                else if (Take(">>"))
                    v = (long)v >> (int)Sum();
                else
                    return v;
            }
        }

        private double Sum()
        {
            double v = Product();
            while (true)
            {
                // Binary minus is tried only after a full product, so "2 - -3" reads -3 through
                // Unary and gives 5.
                if (Take("+"))
                    v += Product();
                else if (Take("-"))
                    v -= Product();
                else
                    return v;
            }
        }

        private double Product()
        {
            double v = Unary();
            while (true)
            {
                if (Take("*"))
                    v *= Unary();
                else if (Take("/"))
                    v /= Unary();
                else if (Take("%"))
                    v %= Unary();
                else
                    return v;
            }
        }

        private double Unary()
        {
            // Prefix operators recurse, so "--3" is 3 and "-2 * 3" is -6.
            if (Take("-"))
                return -Unary();
            if (Take("~"))
                return ~(long)Unary();
            if (Take("("))
            {
                double v = Or();
                if (!Take(")"))
                    throw new FormatException("Missing ')' in rule expression '" + text + "'");
                return v;
            }
            SkipBlanks();
            int start = pos;
            // A number starts with a digit or '.', and the scan then takes letters as well, so
            // "0x1F" is one token. "12ab" is one token too, and double.Parse rejects it with a
            // FormatException.
            if (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.'))
            {
                while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || text[pos] == '.'))
                    pos++;
                string number = text.Substring(start, pos - start);
                // Hex digits after "0x" are read as a 64-bit integer.
                if (number.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                    return Convert.ToInt64(number.Substring(2), 16);
                return double.Parse(number, CultureInfo.InvariantCulture);
            }
            // A name is letters, digits and '_'. An operator where an operand belongs leaves the
            // name empty, so "1 + * 2" fails as an unknown name.
            while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || text[pos] == '_'))
                pos++;
            string name = text.Substring(start, pos - start);
            double value;
            if (name.Length == 0 || !values.TryGetValue(name, out value))
                throw new FormatException("Unknown name '" + name + "' in rule expression '" + text + "'");
            return value;
        }

        private bool Take(string op)
        {
            SkipBlanks();
            // Ordinal comparison of op's length at pos; near the end of the text the shorter
            // remainder simply doesn't match.
            if (string.CompareOrdinal(text, pos, op, 0, op.Length) != 0)
                return false;
            pos += op.Length;
            return true;
        }

        private void SkipBlanks()
        {
            while (pos < text.Length && char.IsWhiteSpace(text[pos]))
                pos++;
        }
    }
}
