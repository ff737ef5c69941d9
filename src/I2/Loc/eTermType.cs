/*
 * Kinds of term content, from Text at zero to Object at seven.
 */
using System;

namespace I2.Loc
{
    public enum eTermType
	{
		Text,
		Font,
		Texture,
		AudioClip,
		GameObject,
		Sprite,
		Material,
		Object
	}
}
