/*
 * Wrappers over System.Array.IndexOf, which uses default equality and returns -1 when the item is
 * absent.
 */
namespace Game
{
    public static class ArrayExtensions
    {
        public static int IndexOf<T>(this T[] array, T item)
        {
            return System.Array.IndexOf(array, item);
        }

        public static bool Contains<T>(this T[] array, T item)
        {
            return System.Array.IndexOf(array, item) >= 0;
        }
    }
}
