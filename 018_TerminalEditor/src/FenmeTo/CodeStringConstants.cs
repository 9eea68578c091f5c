using System;
using System.Collections.Generic;

namespace FenmeTo
{
    /// <summary>
    /// The Interface Editor supports the use of constants to manage the
    /// more frequent operations in the creation of customized script.
    /// </summary>
    /// 
    /// <remarks>
    /// Some of them help to define the event; others refer to masks, loops and
    /// user and system variables.
    /// </remarks>
    public static class CodeStringConstants
    {
        public readonly static string EventLetter = "EventLetter";
        public readonly static string MaskList = "MaskList";
        public readonly static string UserVarList = "UserVarList";
        public readonly static string SysVarList = "SysVarList";
        public readonly static string Loops = "Loops";

        /// <summary>
        /// Reports whether the text equals one of the five script constants, ignoring case. Only
        /// whole-text matches count, so "masklist" matches but "MaskList1" does not. A null or
        /// empty text returns false.
        /// </summary>
        public static bool ContainsCodeStringConstants(string inputString)
        {
            if (string.IsNullOrEmpty(inputString))
                return false;

            // The list is built again on every call from the static fields, so a constant added
            // above is checked only once it is also added here.
            List<string> constants = new List<string>();
            constants.Add(EventLetter);
            constants.Add(MaskList);
            constants.Add(UserVarList);
            constants.Add(SysVarList);
            constants.Add(Loops);

            foreach (string constant in constants)
            {
                // The ordinal comparison ignores case without depending on the current culture's
                // casing rules.
                if (inputString.Equals(constant, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }
    }
}
