using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace tormeTro.Host.Common.Extensions;

public static class StringExtensions
{
    /// <summary>Encodes the specified value.</summary>
    /// <param name="value">The value.</param>
    public static string? Encode(this string? value) =>
        string.IsNullOrEmpty(value)
            ? null
            : Convert.ToBase64String(Encoding.UTF8.GetBytes(value));

    /// <summary>Decodes the specified value.</summary>
    /// <param name="value">The value.</param>
    public static string? Decode(this string? value) =>
        string.IsNullOrEmpty(value)
            ? null
            : Encoding.UTF8.GetString(Convert.FromBase64String(value));

    /// <summary>Determines whether [Suffix exists] [the specified suffixes].</summary>
    /// <param name="name">The name.</param>
    /// <param name="suffixes">The suffixes.</param>
    /// <returns>
    ///     <c>true</c> if [suffixes exists] [the specified name]; otherwise, <c>false</c>.</returns>
    public static bool SuffixExists(this string? name, IEnumerable<string>? suffixes)
    {
        // Suffix matching here is case-sensitive and culture-sensitive, unlike GetComponentType.
        return !string.IsNullOrEmpty(name)
               && !suffixes.IsNullOrEmpty()
               && suffixes!.Any(name.EndsWith);
    }

    /// <summary>Determines whether [Prefixes exists] [the specified prefixes].</summary>
    /// <param name="name">The name.</param>
    /// <param name="prefixes">The prefixes.</param>
    /// <returns>
    ///     <c>true</c> if [prefixes exists] [the specified name]; otherwise, <c>false</c>.</returns>
    public static bool PrefixExists(this string? name, IEnumerable<string>? prefixes)
    {
        // Uses culture-sensitive StartsWith; null or empty name or prefixes give false.
        return !string.IsNullOrEmpty(name)
               && !prefixes.IsNullOrEmpty()
               && prefixes!.Any(name.StartsWith);
    }

    /// <summary>Truncates the end <paramref name="text"/>.</summary>
    /// <param name="text">The text.</param>
    /// <param name="maxLength">Maximum length.</param>
    public static string? TruncateEnd(this string? text, int maxLength) => string.IsNullOrEmpty(text)
        ? text
        : text.Length > maxLength
            ? text[..maxLength]
            : text;

#pragma warning disable CA1720 // Identifier contains type name
    /// <summary>
    /// Pattern check: true for null and for length zero.
    /// </summary>
    public static bool IsNullOrEmpty([NotNullWhen(false)] this string? value) => value is not { Length: > 0 };
#pragma warning restore CA1720 // Identifier contains type name
}
