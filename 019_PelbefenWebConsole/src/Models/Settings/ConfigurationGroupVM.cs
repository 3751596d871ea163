using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings;

/// <summary>
/// Represents the view model for a configuration group containing its identifier,
/// name, parent group identifier, and whether it has child groups.
/// </summary>
public class ConfigurationGroupVM
{
    /// <summary>
    /// Gets or sets the unique identifier of the configuration group.
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// Gets or sets the name of the configuration group.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the identifier of the parent configuration group.
    /// </summary>
    [Required]
    public Guid? ParentId { get; set; }

    /// <summary>
    /// Indicates whether this configuration group has any child groups.
    /// </summary>
    public bool HasChildren { get; set; }
}
