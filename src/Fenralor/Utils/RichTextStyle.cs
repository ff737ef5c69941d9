namespace Fenralor.Utils
{
    /// <summary>
    /// The rich-text look of a link button's label in one of its states (see LinkButtonStyleSettings).
    /// </summary>
    [System.Serializable]
    public class RichTextStyle
    {
    }
}
