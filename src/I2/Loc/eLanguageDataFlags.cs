/*
 * Flags for language data; DISABLED is the lowest bit, value 1.
 */
using System;

namespace I2.Loc
{
    [Flags]
    public enum eLanguageDataFlags
    {
        DISABLED = 0x01
    }
}
