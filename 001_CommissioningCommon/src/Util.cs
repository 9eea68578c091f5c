using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using ObjectStore.log;

namespace CommissioningCommon
{
    /// <summary>
    /// Helpers shared by the commissioning plug-ins and their drivers: logging, the encryption of
    /// the stored access-level passwords, fixed-point values, window placement and small dialogs.
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// Log levels, from the most to the least important. A message is written when its level
        /// is not above the level set by SeLogLevel. The files name the same levels in many ways:
        /// each spelling is an alias of one of five values.
        /// </summary>
        public enum LogLevel
        {
            None = 0,

            Error = 1,
            ERROR = Error,
            PROBLEM = Error,
            Critic = Error,
            FAULT = Error,

            Warning = 2,
            WARNING = Warning,
            WARN = Warning,
            ALERT = Warning,

            Info = 3,
            INFO = Info,
            Information = Info,
            Notify = Info,
            Minimal = Info,
            High = Info,
            APP = Info,
            MainRoutines = Info,
            Normal = Info,

            Debug = 4,
            DEBUG = Debug,
            DBG = Debug,
            DIAG = Debug,
            DEVELOP = Debug,
            DEVELOPER = Debug,
            Medium = Debug,
            RoutineDetails = Debug,
            FunctionName = Debug,
            Traffic = Debug,

            Trace = 5,
            TRACE = Trace,
            Verbose = Trace,
            VERBOSE = Trace,
            LOG_VERBOSE = Trace,
            Detailed = Trace,
            DETAIL = Trace,
            ALLDEBUG = Trace,
            FULLDEBUG = Trace,
            Thread = Trace,
            Low = Trace,
        }

        private static LogLevel logLevel = LogLevel.Info;

        /// <summary>Where LogIt writes; set by SetLog. Null until then, and nothing is written.</summary>
        private static Action<LogLevel, string> logWriter;

        /// <summary>
        /// Sends the messages of LogIt to the plug-in's log: errors as errors, warnings as warnings,
        /// information as information, the rest as debug.
        /// </summary>
        public static void SetLog(LogWrapper log)
        {
            logWriter = (level, text) =>
            {
                switch (level)
                {
                    case LogLevel.Error: log.Error(text); break;
                    case LogLevel.Warning: log.Warn(text); break;
                    case LogLevel.Info: log.Info(text); break;
                    default: log.Debug(text); break;
                }
            };
        }

        /// <summary>
        /// Sets the level from the plug-in configuration (its Log/@Level attribute): a level name in
        /// any of its spellings, or its number. An unknown text leaves the level as it is.
        /// </summary>
        public static void SeLogLevel(string level)
        {
            if (level == null) return;
            int num;
            if (int.TryParse(level.Trim(), out num))
            {
                logLevel = (LogLevel)num;
                return;
            }
            foreach (string name in Enum.GetNames(typeof(LogLevel)))
            {
                if (string.Equals(name, level.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    logLevel = (LogLevel)Enum.Parse(typeof(LogLevel), name);
                    return;
                }
            }
        }

        /// <summary>
        /// Writes the message, formatted with its arguments, when its level is enabled.
        /// </summary>
        public static void LogIt(LogLevel level, string format, params object[] args)
        {
            Action<LogLevel, string> writer = logWriter;
            if (writer == null || level == LogLevel.None || level > logLevel) return;
            string text = (args == null || args.Length == 0) ? format : string.Format(format, args);
            writer(level, text);
        }

        #region Passwords
        // Key and IV of the DES cipher that protects the access-level passwords stored in the
        // .2CD/.2CW files; the encrypted text is Base64.
        private static readonly byte[] desKey = { 0x43, 0x6F, 0x6D, 0x6D, 0x69, 0x73, 0x73, 0x31 };
        private static readonly byte[] desIV = { 0x31, 0x73, 0x73, 0x69, 0x6D, 0x6D, 0x6F, 0x43 };

        /// <summary>Encrypts a password for storing it (Base64 of DES-CBC over its UTF-8 bytes).</summary>
        public static string DESEncrypt(string text)
        {
            using (DES des = DES.Create())
            using (ICryptoTransform enc = des.CreateEncryptor(desKey, desIV))
            {
                byte[] plain = Encoding.UTF8.GetBytes(text ?? "");
                return Convert.ToBase64String(enc.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        /// <summary>
        /// Decrypts a stored password. An empty stored password stands for no password and gives "".
        /// </summary>
        public static string DESDecrypt(string text)
        {
            if (string.IsNullOrEmpty(text)) return "";
            using (DES des = DES.Create())
            using (ICryptoTransform dec = des.CreateDecryptor(desKey, desIV))
            {
                byte[] cipher = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(dec.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }
        #endregion

        #region Fixed-point values
        /// <summary>The shown value of a raw integer with the given number of decimals (123, 1 -> 12.3).</summary>
        public static decimal Int2Dec(int value, int decimals)
        {
            return value / Pow10(decimals);
        }

        /// <summary>The raw integer of a shown value with the given number of decimals (12.3, 1 -> 123).</summary>
        public static int Dec2Int(decimal value, int decimals)
        {
            return (int)Math.Round(value * Pow10(decimals), MidpointRounding.AwayFromZero);
        }

        private static decimal Pow10(int decimals)
        {
            decimal p = 1;
            for (int i = 0; i < decimals; i++) p *= 10;
            return p;
        }
        #endregion

        #region Windows
        /// <summary>
        /// A location for the form near the given point (the mouse, usually) where the whole form
        /// stays on the screen that holds the point.
        /// </summary>
        public static Point GetSafeWinLocation(Form form, Point point)
        {
            Rectangle area = Screen.FromPoint(point).WorkingArea;
            int x = point.X;
            int y = point.Y;
            if (x + form.Width > area.Right) x = area.Right - form.Width;
            if (y + form.Height > area.Bottom) y = area.Bottom - form.Height;
            if (x < area.Left) x = area.Left;
            if (y < area.Top) y = area.Top;
            return new Point(x, y);
        }

        /// <summary>
        /// Asks a Yes/No question about a list of items: the text, the items one a line, then the
        /// question.
        /// </summary>
        public static DialogResult MessageBoxList(string title, string text, string question, string[] items)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(text);
            sb.AppendLine();
            foreach (string item in items)
            {
                sb.AppendLine(item);
            }
            sb.AppendLine();
            sb.Append(question);
            return MessageBox.Show(sb.ToString(), title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        /// <summary>
        /// Lets the user choose a file of the given extension to save or to open; "" when cancelled.
        /// With multiSelect the chosen names are joined by ';'.
        /// </summary>
        public static string ChooseFile(bool save, string title, string extension, bool multiSelect, string defaultName)
        {
            FileDialog dialog;
            if (save)
            {
                dialog = new SaveFileDialog();
            }
            else
            {
                OpenFileDialog open = new OpenFileDialog();
                open.Multiselect = multiSelect;
                dialog = open;
            }
            using (dialog)
            {
                dialog.Title = title;
                dialog.DefaultExt = extension;
                dialog.Filter = string.Format("*.{0}|*.{0}", extension);
                dialog.FileName = defaultName;
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return "";
                }
                return multiSelect ? string.Join(";", dialog.FileNames) : dialog.FileName;
            }
        }

        /// <summary>
        /// Keeps the name column of a property grid at half its width, so that long names and
        /// values both show.
        /// </summary>
        public static void FixPropertyGridColumnSize(PropertyGrid grid)
        {
            foreach (Control child in grid.Controls)
            {
                MethodInfo move = child.GetType().GetMethod("MoveSplitterTo", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (move != null)
                {
                    move.Invoke(child, new object[] { grid.Width / 2 });
                    return;
                }
            }
        }
        #endregion
    }
}
