/*
 * Small array helpers: one writes the elements between brackets, separated by a comma and a space,
 * and the other joins two arrays into a new one, the first array's elements first.
 */
namespace EduUtils.Common
{
    public static class ArrayUtils
    {
        public static string ArrayToString<T>(T[] array)
        {
            return "[" + string.Join(", ", array) + "]";
        }

        public static T[] Concat<T>(T[] first, T[] second)
        {
            T[] result = new T[first.Length + second.Length];
            first.CopyTo(result, 0);
            second.CopyTo(result, first.Length);
            return result;
        }
    }
}
