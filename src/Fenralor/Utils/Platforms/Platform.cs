/*
 * Names the platforms, including broad ones such as Mobile and Standalone.
 */
namespace Fenralor.Utils.Platforms
{

    public enum Platform
    {
        iOS,
        Android,
        AppleTV,
        Windows,
        Mac,
        Editor,
        Mobile,
        Standalone,
    }

}
