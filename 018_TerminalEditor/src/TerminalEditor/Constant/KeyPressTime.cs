/*
 * Key-press timing limits; the System import supplies the Int32 type used below.
 */
using System;

namespace TerminalEditor.Constant
{
    public class KeyPressTime
    {
        public const double KEYFIRSTTIME = 1000;//1 sec.

        public const double KEYTIMEINC = 200;//0.2 sec.

        public const Int32 MAXVALUE_KEYCOUNTER_PRESS = 200;

    }
}
