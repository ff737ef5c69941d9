/*
 * Holds one rich-text style for each of the four link button states: normal, selected, pressed and
 * disabled.
 */
namespace Fenralor.Utils
{
    [System.Serializable]
    public class LinkButtonStyleSettings
    {
        public RichTextStyle NormalStyle;
        public RichTextStyle SelectedStyle;
        public RichTextStyle PressedStyle;
        public RichTextStyle DisabledStyle;

        public LinkButtonStyleSettings(RichTextStyle normalStyle, RichTextStyle selectedStyle, RichTextStyle pressedStyle, RichTextStyle disabledStyle)
        {
            NormalStyle = normalStyle;
            SelectedStyle = selectedStyle;
            PressedStyle = pressedStyle;
            DisabledStyle = disabledStyle;
        }

        /// <summary>
        /// Builds a new instance on each read with four fresh RichTextStyle objects, so changing
        /// one returned instance does not carry over to the next read.
        /// </summary>
        public static LinkButtonStyleSettings Default
        {
            get { return new LinkButtonStyleSettings(new RichTextStyle(), new RichTextStyle(), new RichTextStyle(), new RichTextStyle()); }
        }
    }
}
