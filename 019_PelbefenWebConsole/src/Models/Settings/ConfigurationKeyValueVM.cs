namespace Pelbefen.Web.Console.Models.Settings;

/// <summary>
/// Represents a key-value pair used within configuration contexts.
/// The value can be text, a numeric value, or a time span.
/// </summary>
public class ConfigurationKeyValueVM
{
    public string Key { get; set; }

    public string? Value { get; set; }

    public int? NumericValue { get; set; }

    public TimeSpan? TimeSpanValue { get; set; }

    public Guid? ConfigurationGroupId { get; set; }

    public bool Override { get; set; }

    public Guid? OrganizationStructureId { get; set; }

    public Guid? AgentId { get; set; }

    public Guid? UserId { get; set; }

    /// <summary>
    /// Priority order is Value, then NumericValue, then TimeSpanValue, so an empty string still
    /// wins over a number. TimeSpan uses its default format, e.g. "01:30:00".
    /// </summary>
    public string? GetValue() => 
        this.Value != null 
            ? this.Value 
            : NumericValue.HasValue 
                ? this.NumericValue.ToString() 
                : TimeSpanValue.HasValue 
                    ? this.TimeSpanValue.ToString() 
                    : null;
}
