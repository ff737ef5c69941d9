namespace Fenralor.Utils.Animations
{
    /// <summary>
    /// easeIn -> slow start, fast end
    /// easeOut -> slow end, fast start
    /// 
    /// easeInOut -> slow start, fast middle, slow end
    /// easeInOutMild -> same as above but better for animations that don't loop, like passing in goal time in seconds
    /// </summary>
    public enum EasingType { none, easeIn, easeOut, easeInOut, easeInOutMild }
}
