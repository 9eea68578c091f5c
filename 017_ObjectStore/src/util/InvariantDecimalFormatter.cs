/*
 * Parses and formats decimal and double text between the current culture and the invariant
 * culture. Two static providers copy only the sign symbols and decimal separator of each culture,
 * once, when the type is first used, so a later culture change on the thread does not reach the
 * TryParse and string-returning methods; the ConvertToDouble methods read both cultures on every
 * call instead. In the method names, the part before To names the culture the input is parsed
 * with.
 */
using System;
using System.Globalization;

namespace ObjectStore.util
{
    /// <summary>
    /// Provides simple methods which behave locale safe when using decimal values
    /// </summary>
    public class InvariantDecimalFormatter
    {
        /// <summary>
        /// Apart from the three copied symbols, both providers keep the defaults of a new
        /// NumberFormatInfo.
        /// </summary>
        private static NumberFormatInfo invariantProvider = new NumberFormatInfo();
        private static NumberFormatInfo currentProvider = new NumberFormatInfo();

        static InvariantDecimalFormatter()
        {
            invariantProvider.NegativeSign = CultureInfo.InvariantCulture.NumberFormat.NegativeSign;
            invariantProvider.PositiveSign = CultureInfo.InvariantCulture.NumberFormat.PositiveSign;
            invariantProvider.NumberDecimalSeparator = CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator;

            currentProvider.NegativeSign = CultureInfo.CurrentCulture.NumberFormat.NegativeSign;
            currentProvider.PositiveSign = CultureInfo.CurrentCulture.NumberFormat.PositiveSign;
            currentProvider.NumberDecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

        }

        /// <summary>
        /// Returns empty for null or unparsable input. The object's text is parsed with the current
        /// culture, then printed invariantly: where the decimal separator is a comma, the text 1,5
        /// parses to 1.5 and comes back as 1.5.
        /// </summary>
        public static string ParseNumberToInvariantString(Object objNum)
        {
            if (objNum == null)
                return string.Empty;

            decimal tResult = new decimal(-1);
            if (decimal.TryParse(objNum.ToString(), out tResult))
            {
                return tResult.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            return string.Empty;
           
        }

        /// <summary>
        /// Parses with the current-culture provider; on failure the out value is zero and false is
        /// returned.
        /// </summary>
        public static bool TryParseDecimalCurrentToInvariant(string invalue, out decimal outvalue)
        {
            return decimal.TryParse(invalue, NumberStyles.Number, currentProvider, out outvalue);
        }

        /// <summary>
        /// Parses with the invariant provider, so 3.25 reads as 3.25 whatever the current culture
        /// is.
        /// </summary>
        public static bool TryParseDecimalInvariantToCurrent(string invalue, out decimal outvalue)
        {
            return decimal.TryParse(invalue, NumberStyles.Number, invariantProvider, out outvalue);
        }

        public static bool TryParseDoubleInvariantToCurrent(string invalue, out double outvalue)
        {
            return double.TryParse(invalue, NumberStyles.Number, invariantProvider, out outvalue);
        }

        public static bool TryParseDoubleCurrentToInvariant(string invalue, out double outvalue)
        {
            return double.TryParse(invalue, NumberStyles.Number, currentProvider, out outvalue);

        }

        public static double ConvertToDoubleInvariantToCurrent(string inValue)
        {
            NumberFormatInfo invNumInfo = CultureInfo.InvariantCulture.NumberFormat;
            NumberFormatInfo curNumInfo = CultureInfo.CurrentCulture.NumberFormat;

            // A plain text replace of the separator comes first; double.Parse then throws on text
            // it cannot read, and a null input fails at Replace.
            string myValue = inValue.Replace(invNumInfo.NumberDecimalSeparator, curNumInfo.NumberDecimalSeparator);

            double outVal = double.Parse(myValue, CultureInfo.CurrentCulture);

            return outVal;
        }

        public static double ConvertToDoubleCurrentToInvariant(string inValue)
        {
            NumberFormatInfo invNumInfo = CultureInfo.InvariantCulture.NumberFormat;
            NumberFormatInfo curNumInfo = CultureInfo.CurrentCulture.NumberFormat;

            string myValue = inValue.Replace(curNumInfo.NumberDecimalSeparator, invNumInfo.NumberDecimalSeparator);

            double outVal = double.Parse(myValue, CultureInfo.InvariantCulture);

            return outVal;
        }


        public static decimal ConvertToDecimalInvariantToCurrent(string invalue)
        {
            decimal outvalue = new decimal(0);

            if (TryParseDecimalInvariantToCurrent(invalue, out outvalue))
                return outvalue;

            // Unlike the TryParse methods, this signals failure by throwing, with the rejected
            // text in the message.
            throw new InvariantDecimalFormatterException("Fail Decimal.TryParse Value: " + invalue);
        }

        public static decimal ConvertToDecimalCurrentToInvariant(string invalue)
        {
            decimal outvalue = new decimal(0);

            if (TryParseDecimalCurrentToInvariant(invalue, out outvalue))
                return outvalue;

            throw new InvariantDecimalFormatterException("Fail Decimal.TryParse Value: " + invalue);
        }

        /// <summary>
        /// Parses with the current provider and reprints invariantly: with a comma separator, 3,25
        /// becomes 3.25. On failure the out string is null.
        /// </summary>
        public static bool TryParseDecimalCurrentToInvariant(string invalue, out string outvalue)
        {
            outvalue = null;
            decimal temp;

            bool trySuccess = TryParseDecimalCurrentToInvariant(invalue, out temp);

            if (trySuccess)
            {
                outvalue = Convert.ToString(temp, invariantProvider);
            }

            return trySuccess;
        }

        /// <summary>
        /// The reverse direction: invariant text is reprinted with the current provider's
        /// separator.
        /// </summary>
        public static bool TryParseDecimalInvariantToCurrent(string invalue, out string outvalue)
        {
            outvalue = null;
            decimal temp;

            bool trySuccess = TryParseDecimalInvariantToCurrent(invalue, out temp);

            if (trySuccess)
            {
                outvalue = Convert.ToString(temp, currentProvider);
            }

            return trySuccess;
        }


    }
}
