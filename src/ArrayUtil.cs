using System;

/// <summary>
/// Array helpers that hand the work to System.Array.
/// </summary>
public static class ArrayUtil
{
    public static void ForEach<T>(T[] array, Action<T> action)
    {
        Array.ForEach(array, action);
    }

    /// <summary>
    /// First element that matches, or default(T) when none does.
    /// </summary>
    public static T Find<T>(T[] array, Predicate<T> match)
    {
        return Array.Find(array, match);
    }

    /// <summary>
    /// Index of the first element that matches, or -1.
    /// </summary>
    public static int FindIndex<T>(T[] array, Predicate<T> match)
    {
        return Array.FindIndex(array, match);
    }

    public static void Sort<T>(T[] array, Comparison<T> comparison)
    {
        Array.Sort(array, comparison);
    }
}
