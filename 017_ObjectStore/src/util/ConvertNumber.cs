using System;
using System.Globalization;

namespace ObjectStore.util
{
    public class ConvertNumber
    {
        /// <summary>
        /// Converts a string into a float, based on invariant culture.
        /// </summary>
        /// <param name="numberString"></param>
        /// <returns></returns>
        public static float ToFloat(string numberString)
        {
            return ToFloat(numberString, NumberStyles.Float);
        }

        /// <summary>
        /// Every comma is turned into the invariant decimal separator before parsing, so "1,5" and
        /// "1.5" both give 1.5. A comma can therefore never act as a thousands separator: "1,000.5"
        /// holds two points and fails to parse.
        /// </summary>
        public static float ToFloat(string numberString, NumberStyles pNumberStyles)
        {
            float decnumber = 0.0f;

            // A null numberString throws here, before any parse is attempted.
            numberString = numberString.Replace(",", NumberFormatInfo.InvariantInfo.CurrencyDecimalSeparator);
            // The TryParse result is ignored. Unparseable text, and text that overflows the type,
            // both come back as 0, so a caller cannot tell them apart from a real zero.
            float.TryParse(numberString, pNumberStyles, CultureInfo.InvariantCulture, out decnumber);

            return decnumber;
        }

        /// <summary>
        /// Converts a given float into a culture invariant string
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static string FromFloat(float number)
        {
            return number.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts a string into a decimal, based on invariant culture.
        /// </summary>
        /// <param name="numberString"></param>
        /// <returns></returns>
        public static decimal ToDecimal(string numberString)
        {
            // NumberStyles.Number has no exponent flag, so "1e3" fails and yields 0. ToFloat uses
            // NumberStyles.Float, which does accept exponents.
            return ToDecimal(numberString, NumberStyles.Number);
        }

        public static decimal ToDecimal(string numberString, NumberStyles pNumberStyles)
        {
            decimal decnumber = new decimal(0);

            numberString = numberString.Replace(",", NumberFormatInfo.InvariantInfo.CurrencyDecimalSeparator);
            decimal.TryParse(numberString, pNumberStyles, CultureInfo.InvariantCulture, out decnumber);

            return decnumber;
        }

        /// <summary>
        /// Converts a given decimal into a culture invariant string
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static string FromDecimal(decimal number)
        {
            return number.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts a string into a double, based on invariant culture.
        /// </summary>
        /// <param name="numberString"></param>
        /// <returns></returns>
        public static double ToDouble(string numberString)
        {
            // Same as ToDecimal: without the exponent flag, "1e3" yields 0.
            return ToDouble(numberString, NumberStyles.Number);
        }

        public static double ToDouble(string numberString, NumberStyles pNumberStyles)
        {
            double decnumber = (double)0;

            numberString = numberString.Replace(",", NumberFormatInfo.InvariantInfo.CurrencyDecimalSeparator);
            double.TryParse(numberString, pNumberStyles, CultureInfo.InvariantCulture, out decnumber);

            return decnumber;
        }

        /// <summary>
        /// Converts a given double into a culture invariant string
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static string FromDouble(double number)
        {
            return number.ToString(CultureInfo.InvariantCulture);
        }

    }
}
