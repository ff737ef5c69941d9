/*
 * Static helper whose height percentage method always returns zero, on every platform.
 */
using UnityEngine;

public static class TouchScreenKeyboardExtensions
{
    public static float HeightPercentage()
    {
        return 0f;
    }
}
