// Stands in for FastReport.FontManager: the font substitutions a report uses when a font it names is
// not installed (e.g. Arial -> Liberation Sans); this stand-in's exports draw with their own fonts,
// so the table is only kept.
using System.Collections.Concurrent;

namespace FastReport;

public static class FontManager
{
    private static readonly ConcurrentDictionary<string, string[]> substitutes = new(StringComparer.OrdinalIgnoreCase);

    public static void AddSubstituteFont(string originalFontName, params string[] alternativeFontNames)
    {
        ArgumentException.ThrowIfNullOrEmpty(originalFontName);
        substitutes[originalFontName] = alternativeFontNames ?? [];
    }
}
