/*
 * Options for rendering and validating an attribute's control, deserialized from the
 * AttributeDefinition.ControlOptions JSON. The nullable members let DeserializeControlOptions tell
 * absent values from set ones and fill defaults for them. It also carries relation sync,
 * dependency, formula, read-only and tooltip settings.
 */
using Newtonsoft.Json;

namespace Pelbefen.Domain.Entities.CMDB.Attributes;

public class ControlOptions
{
    public string Content { get; set; }
    public int? MaxLength { get; set; }
    public int? MinLength { get; set; }
    public int? MaxCount { get; set; }
    public string Icon { get; set; }
    public bool? ItemsSideBySide { get; set; }
    public string DecimalPoint { get; set; }
    /// <summary>
    /// Non-nullable members such as this one cannot signal absence and simply stay false when the
    /// JSON omits them.
    /// </summary>
    public bool IsUppercase { get; set; } = false;
    public bool IsLowercase { get; set; } = false;
    public bool Internal { get; set; }
    
    public bool SyncCIRelations { get; set; } = false;
    public bool AttributeValueIsRelationParent { get; set; } = false;
    public Guid? DependentCIAttributeId { get; set; }
    public string CalculationFormula { get; set; }
    public bool ReadOnly { get; set; } = false;
    public Pelbefen.Shared.AttributeDefinition.AttributeTooltipType TooltipType { get; set; }
}
