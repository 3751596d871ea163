/*
 * Carries the editable fields of an existing attribute definition. It keeps the same name length
 * limit, the required label id and the int-typed data and control types as the create command. It
 * has no UserDefined, Module, BusinessObject, AvailableForForm, SystemAttributeCode or custom
 * datasource type fields, so an update sent as this type cannot supply them.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using Pelbefen.Shared;
using Pelbefen.Shared.AttributeDefinition;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands
{
    [SanitizeIgnore]
    public class UpdateAttributeDefinitionCommand : UpdateCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string Name { get; set; }

        /// <summary>
        /// This is nullable, so Required fails when LabelId is absent or null. A Label object alone
        /// does not satisfy it.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid? LabelId { get; set; }

        public TranslationDto? Label { get; set; }

        [Required(ErrorMessage = "You should fill out a {0}.")]
        public int DataType { get; set; }
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public int ControlType { get; set; }
        public string? DataFormat { get; set; }
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public bool Required { get; set; }
        public Guid? DictionaryDefinitionId { get; set; }
        public string? ControlOptions { get; set; }
        public bool Unique { get; set; }
        public string? UniqueExcludes { get; set; }
        public int? OrderIndex { get; set; }
        public string? ToolTip { get; set; }
        public string? Mask { get; set; }
        public string? Regex { get; set; }
        public string? ValueDisplayTemplate { get; set; }
        public string? ExternalKey { get; set; }
        public Guid? CIRelationTypeId { get; set; }
        public bool IsVisibleOutsideForm { get; set; }
        public bool SuggestValues { get; set; }
        public string? Currency {  get; set; }
    }
}
