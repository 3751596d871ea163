/*
 * Defines the JSON shape that AttributeDefinitionVM writes to its ControlOptions string and reads
 * back in DeserializeControlOptions. The nullable members can be absent or null in stored JSON,
 * and the reader then applies its own defaults. AttributeDefinitionVM copies Internal in neither
 * direction.
 */
using Pelbefen.Shared.AttributeDefinition;

namespace Pelbefen.Web.Console.Models.CMDB.AttributeDefinition
{
    public class ControlOptionsVM
    {
        public string? Content { get; set; }
        public int? MaxLength { get; set; }
        public int? MinLength { get; set; }
        public int? MaxCount { get; set; }
        public string? Icon { get; set; }
        public bool? ItemsSideBySide { get; set; }
        public string? DecimalPoint { get; set; }
        public bool IsUppercase { get; set; }
        public bool IsLowercase { get; set; }
        public bool Internal { get; set; }
        public bool SyncCIRelations { get; set; }
        public bool AttributeValueIsRelationParent { get; set; }
        public Guid? DependentCIAttributeId { get; set; }
        public string? CalculationFormula { get; set; }
        public bool ReadOnly { get; set; }
        public AttributeTooltipType TooltipType { get; set; }
    }
}
