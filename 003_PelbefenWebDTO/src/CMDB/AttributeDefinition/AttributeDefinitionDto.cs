/*
 * Describes one attribute definition as it is read back: its name, label, value type, input
 * control, business object, validation settings such as uniqueness, mask and regex, and links to a
 * dictionary and a relation type. It holds no logic. DataType, ControlType and BusinessObject are
 * enums here, while the create and update commands take them as plain ints.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using Pelbefen.Shared;
using Pelbefen.Shared.AttributeDefinition;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Settings.Dictionary;
using System;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.AttributeDefinition
{
    public class AttributeDefinitionDto : BaseDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// A plain string held beside LabelId and the nullable Label object. The type sets all
        /// three independently.
        /// </summary>
        public string LabelTranslated { get; set; }
        public Guid? LabelId { get; set; }
        public TranslationDto? Label { get; set; }
        public AttributeDataType DataType { get; set; }
        public AttributeControlType ControlType { get; set; }
        public BusinessObjectType BusinessObject { get; set; }
        public string? ControlOptions { get; set; }
        public DataSourceDto? DataSource { get; set; }
        public Guid? DictionaryDefinitionId { get; set; }
        public Guid? SystemAttributeCode { get; set; }
        public string? DataFormat { get; set; }
        public bool Required { get; set; }
        public bool UserDefined { get; set; }
        public bool Unique { get; set; }
        public string? UniqueExcludes { get; set; }
        public bool AvailableForForm { get; set; }
        public bool IsVisibleOutsideForm { get; set; }
        public int? OrderIndex { get; set; }
        public Guid? CIRelationTypeId { get; set; }
        public string? ToolTip { get; set; }
        public AttributeTooltipType TooltipType { get; set; }
        public string? Mask { get; set; }
        public string? Regex { get; set; }
        public string? ValueDisplayTemplate { get; set; }
        public string? ExternalKey { get; set; }
        /// <summary>
        /// Both DictionaryDefinitionId and this nested object are nullable and set independently,
        /// and nothing here keeps them matching.
        /// </summary>
        public DictionaryDefinitionDto? DictionaryDefinition { get; set; }
        public bool SuggestValues { get; set; }
        public string? Currency { get; set; }
        public bool ReadOnly { get; set; }
    }
}
