/*
 * Null-tolerant sequence helpers: ForEach and Dump test IsNullOrEmpty first and skip the loop on
 * null or empty input, ForEach also when the action is null, while Dump writes a header and then
 * each item's ToString to Trace.
 */
using System.Diagnostics;

namespace tormeTro.Host.Common.Extensions;

public static class EnumerableExtensions
{
    public static void ForEach<TItem>(this IEnumerable<TItem> collection, Action<TItem> action)
    {
        if (collection.IsNullOrEmpty() || action == null)
        {
            return;
        }

        foreach (var item in collection)
        {
            action(item);
        }
    }

    /// <summary>Determines whether is null or empty.</summary>
    /// <param name="collection">The collection.</param>
    /// <returns>
    ///     <c>true</c> if the specified collection is null or empty; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsNullOrEmpty<T>(this IEnumerable<T>? collection)
    {
        if (collection == null) return true;
        // Any() begins an enumeration of its own; callers then enumerate the sequence again.
        if (!collection.Any()) return true;
        return false;
    }

    public static void Dump<TItem>(this IEnumerable<TItem> types, string? name = null)
    {
        Trace.WriteLine($"Listing {name ?? typeof(TItem).Name}:");
        if (types.IsNullOrEmpty())
        {
            return;
        }

        foreach (var type in types)
        {
            Trace.WriteLine(type.ToString());
        }

        // Ends a non-empty listing with a blank line.
        Trace.Write(Environment.NewLine);
    }
}
