/*
 * Carries the input for defining a new attribute: a required name of at most 255 characters, a
 * required label id, the data type, control type, module and business object as ints, and optional
 * validation, tooltip and formatting settings. Validation comes only from the DataAnnotations
 * attributes, and the {0} placeholder in each message is filled with the member's name.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using Pelbefen.Shared;
using Pelbefen.Shared.AttributeDefinition;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Settings.Dictionary;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands
{
    [SanitizeIgnore]
    public class CreateAttributeDefinitionCommand : CreateCommand
    {
        /// <summary>
        /// A 256-character name fails MaxLength with "The Name shouldn't have more than 255
        /// characters.", because {1} takes the limit 255.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string Name { get; set; }
        /// <summary>
        /// This is nullable, so Required rejects a missing or null LabelId even when a Label object
        /// is sent.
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
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public bool UserDefined { get; set; }
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public int Module { get; set; }
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public int BusinessObject { get; set; }
        public Guid? DictionaryDefinitionId { get; set; }
        public int? CustomDatasourceType { get; set; }
        public int? CustomValueDatasourceType { get; set; }
        public string? ControlOptions { get; set; }
        public bool Unique { get; set; }
        public string? UniqueExcludes { get; set; }
        /// <summary>
        /// Defaults to true, so a payload that omits it leaves it true. Every other bool in this
        /// type defaults to false.
        /// </summary>
        public bool AvailableForForm { get; set; } = true;
        public bool IsVisibleOutsideForm { get; set; } 
        public int? OrderIndex { get; set; }
        public string? ToolTip { get; set; }
        public string? Mask { get; set; }
        public string? Regex { get; set; }
        public string? ValueDisplayTemplate { get; set; }
        public Guid? SystemAttributeCode { get; set; }
        public Guid? CIRelationTypeId { get; set; }
        public string? ExternalKey { get; set; }
        public string? Currency { get; set; }
        public bool SuggestValues {  get; set; }
    }
}
