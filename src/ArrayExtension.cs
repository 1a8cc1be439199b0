/*
 * Small array helpers: a Fisher–Yates shuffle that returns a shuffled copy, plus thin wrappers
 * over Array.Find and Array.IndexOf.
 */
using System;

public static class ArrayExtension
{
    public static T[] Shuffle<T>(this T[] array)
    {
        int length = array.Length;
        T[] result = new T[length];
        Array.Copy(array, result, length);
        Random random = new Random();
        // Walks i down from length to 2, swapping slot i-1 with a random slot below i; the input
        // stays untouched and arrays of 0 or 1 element come back as plain copies.
        for (int i = length; 1 < i; i--)
        {
            int index = random.Next(i);
            T temp = result[index];
            result[index] = result[i - 1];
            result[i - 1] = temp;
        }
        return result;
    }

    public static T Find<T>(T[] array, Predicate<T> match)
    {
        return Array.Find(array, match);
    }

    public static bool Containts<T>(this T[] array, T value)
    {
        return Array.IndexOf(array, value) >= 0;
    }
}
