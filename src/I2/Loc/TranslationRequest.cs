/*
 * Serializable request holding a term, its text and language code, target language codes and a
 * results array.
 */
using System;

namespace I2.Loc
{
	[Serializable]
	public struct TranslationRequest
	{
		public string		Term;
		public string		Text;
		public string		LanguageCode;
		public string[]		TargetLanguagesCode;
		public string[]		Results;
	}
}
