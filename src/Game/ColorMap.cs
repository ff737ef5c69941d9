/*
 * Extension method turning a ColorID into a Unity Color; any ID not listed falls back to white.
 */
using UnityEngine;

namespace Game
{
    public static class ColorMap
    {
        public static Color Map(this ColorID id)
        {
            switch (id)
            {
                case ColorID.Red:
                    return Color.red;
                case ColorID.Green:
                    return Color.green;
                case ColorID.Blue:
                    return Color.blue;
                case ColorID.Yellow:
                    return Color.yellow;
                case ColorID.Purple:
                    // Unity Color arithmetic scales all four channels, so this gives (0.6, 0, 0.6)
                    // with alpha 1.2.
                    return Color.blue * 0.6f + Color.red * 0.6f;
                case ColorID.Orange:
                    // Gives (1, 0.3, 0) with alpha 1.3.
                    return Color.red + Color.green * 0.3f;
                default:
                    return Color.white;
            }
        }
    }
}
