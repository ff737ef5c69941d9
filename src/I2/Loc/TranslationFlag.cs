/*
 * Byte flags: Normal is bit 0, Touch is bit 1, and All sets every bit.
 */
using System;

namespace I2.Loc
{
    
    [Flags]
    public enum TranslationFlag : byte
	{
		AutoTranslated_Normal          = 1<<0,
		AutoTranslated_Touch           = 1<<1,
		AutoTranslated_All             = 0xFF
	}
}
