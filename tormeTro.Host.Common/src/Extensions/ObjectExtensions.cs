using System.Diagnostics.CodeAnalysis;

namespace tormeTro.Host.Common.Extensions;

public static class ObjectExtensions
{
    /// <summary>Checks if an instance is null.</summary>
    /// <param name="instance">The instance to check.</param>
    /// <param name="message">The exception message.</param>
    /// <exception cref="System.InvalidOperationException">instance</exception>
    public static void ThrowIfNull([NotNull] this object? instance, string message)
    {
        if (instance == null)
        {
            throw new InvalidOperationException(message);
        }
    }

    /// <summary>Checks if a collection is null or empty.</summary>
    /// <param name="instances">The instances to check.</param>
    /// <param name="message">The exception message.</param>
    /// <exception cref="System.InvalidOperationException">instances</exception>
    public static void ThrowIfNullOrEmpty([NotNull] this IEnumerable<object>? instances, string message)
    {
        if (instances is null || !instances.Any())
        {
            throw new InvalidOperationException(message);
        }
    }

    /// <summary>Checks if a string is null or empty.</summary>
    /// <param name="instance">The instance to check.</param>
    /// <param name="message">The exception message.</param>
    /// <exception cref="System.InvalidOperationException">instance</exception>
    public static void ThrowIfNullOrEmpty([NotNull] this string? instance, string message)
    {
        if (string.IsNullOrEmpty(instance))
        {
            throw new InvalidOperationException(message);
        }
    }

}
