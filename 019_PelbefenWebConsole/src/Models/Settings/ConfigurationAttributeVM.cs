using Pelbefen.Web.DTO.Settings.ConfigurationTemplates;

namespace Pelbefen.Web.Console.Models.Settings;

/// <summary>
/// Represents a configuration attribute with metadata and a key-value pair used in configuration forms or settings.
/// </summary>
public class ConfigurationAttributeVM
{
    public ConfigurationAttributeVM()
    {
    }

    /// <summary>
    /// Copies the template's translated name and description, so the labels follow the template's
    /// language; Value stays empty until set.
    /// </summary>
    public ConfigurationAttributeVM(ConfigurationAttributeTemplateDto attribute)
    {
        this.Key = attribute.Key;
        this.Name = attribute.NameTranslated;
        this.Description = attribute.DescriptionTranslated;
        this.DefaultValue = attribute.DefaultValue;
        this.CanOverride = attribute.CanOverride;
    }

    /// <summary>
    /// Carried into ConfigurationKeyValueVM.ConfigurationGroupId when the form's key values are
    /// built.
    /// </summary>
    public Guid? ConfigurationGroupId { get; set; }

    /// <summary>
    /// German: 'Konfigurationsschluessel'
    /// </summary>
    public string Key { get; set; }

    /// <summary>
    /// German: 'Name'
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// German: 'Beschreibung'
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// German: 'Standardwert'
    /// </summary>
    public string DefaultValue { get; set; }

    /// <summary>
    /// German: 'Ueberschreibbar'
    /// </summary>
    public bool CanOverride { get; set; }

    /// <summary>
    /// Starts true, so a new attribute counts as overriding until binding or the caller sets it
    /// otherwise.
    /// </summary>
    public bool Override { get; set; } = true;

    /// <summary>
    /// German: 'Wert'
    /// </summary>
    public string? Value { get; set; }

    /// <summary>
    /// German: 'Numerischer Wert'
    /// </summary>
    public double? NumericValue { get; set; }

    public TimeSpan? TimeValue { get; set; }

    /// <summary>
    /// German: 'Wertelist'
    /// </summary>
    public List<string>? ListValue { get; set; }

    /// <summary>
    /// The Source properties record where the current value comes from; the Agent, User and
    /// OrganizationStructure ids are copied into key values.
    /// </summary>
    public string? SourceName { get; set; }

    public Guid? SourceOrganizationStructureId { get; set; }

    public Guid? SourceLocationStructureId { get; set; }

    public Guid? SourceAgentId { get; set; }

    public Guid? SourceUserId { get; set; }
}
