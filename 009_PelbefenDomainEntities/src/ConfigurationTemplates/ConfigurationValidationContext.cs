/*
 * Holds one configuration's key-to-string values for validation delegates. The delegates read
 * those values either raw or converted to a type, and they collect error messages per key in
 * ErrorsOfConfiguration.
 */
namespace Pelbefen.Domain.Entities.ConfigurationTemplates;

public class ConfigurationValidationContext(Dictionary<string, string> valueOfConfiguration)
{
    public Dictionary<string, string> ValueOfConfiguration { get; private set; } = valueOfConfiguration;

    public Dictionary<string, List<string>> ErrorsOfConfiguration { get; private set; } = new();

    public string? GetConfigurationValue(string key)
    {
        if (ValueOfConfiguration.TryGetValue(key, out var value))
            return value;

        return default;
    }

    /// <summary>
    /// The value converted to T; null for an absent key or a value that does not convert.
    /// </summary>
    public T? GetConfigurationValue<T>(string key) where T : struct
    {
        string? value = GetConfigurationValue(key);
        // Whitespace-only values count as absent. Any other value is trimmed and converted with
        // the invariant culture, so " true " read as bool gives true, while "yes" throws
        // FormatException and returns null.
        if (string.IsNullOrWhiteSpace(value))
            return null;

        try
        {
            return (T)Convert.ChangeType(value.Trim(), typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (Exception e) when (e is FormatException or InvalidCastException or OverflowException)
        {
            return null;
        }
    }

    public void AddError(string key, string value)
    {
        // The first error for a key creates its list and later errors append to it, so one key can
        // hold several messages in the order they were added.
        if (!ErrorsOfConfiguration.ContainsKey(key))
            ErrorsOfConfiguration.Add(key, new List<string>());

        ErrorsOfConfiguration[key].Add(value);
    }
}
