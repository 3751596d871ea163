using System;

namespace Pelbefen.DataAccess.Entities.Models;

/// <summary>
/// Each row records one change to a configuration item relation. Relation uses null! only to
/// silence nullable warnings; it stays null until it is set or loaded.
/// </summary>
public class ConfigurationItemRelationHistoryEF : HorizonEntityBase
{
    /// <summary>ConfigurationItemRelation FK</summary>
    public Guid RelationId { get; set; }
    /// <summary>Attribute definition FK (nullable for metadata-only changes)</summary>
    public Guid? AttributeDefinitionId { get; set; }
    /// <summary>Legacy plain text old value</summary>
    public string? OldValueText { get; set; }
    /// <summary>Legacy plain text new value</summary>
    public string? NewValueText { get; set; }
    /// <summary>For uniqueident (FK) attributes: old target Id</summary>
    public Guid? OldValueId { get; set; }
    /// <summary>For uniqueident (FK) attributes: new target Id</summary>
    public Guid? NewValueId { get; set; }
    /// <summary>Creation timestamp</summary>
    public DateTime? CreatedDate { get; set; }
    /// <summary>Removal timestamp</summary>
    public DateTime? RemovedDate { get; set; }
    /// <summary>Modification timestamp</summary>
    public DateTime? ModifiedAt { get; set; }
    /// <summary>Creator FK</summary>
    public Guid? CreatedById { get; set; }
    /// <summary>Remover FK</summary>
    public Guid? RemovedById { get; set; }
    /// <summary>Modifier FK</summary>
    public Guid? ModifiedById { get; set; }

    // Navigation properties
    public ConfigurationItemRelationEF Relation { get; set; } = null!;
    /// <summary>
    /// Null when the entry records a metadata change rather than a change to an attribute.
    /// </summary>
    public AttributeDefinitionEF? AttributeDefinition { get; set; }
    public UserIdentityEF? CreatedBy { get; set; }
    public UserIdentityEF? RemovedBy { get; set; }
    public UserIdentityEF? ModifiedBy { get; set; }
}
