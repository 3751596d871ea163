/*
 * Carries one attribute value as input, holding DataType as a plain int and one nullable slot per
 * kind of value. Each item in IdValueWithAttributesList is an IdValueWithAttributesDto, which
 * holds a list of this type again, so values can nest to any depth.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.AttributeDefinition
{
    public class AttributeValueForManipulationDto : BaseDto
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public int DataType { get; set; }
        public bool? BitValue { get; set; }
        public DateTime? DateTimeValue { get; set; }
        public decimal? DecimalValue { get; set; }
        public double? NumericValue { get; set; }
        public string? StringValue { get; set; }
        /// <summary>
        /// These lists start empty, so a new instance or a JSON payload that omits them gives empty
        /// lists. An explicit JSON null still sets them to null.
        /// </summary>
        public List<string>? StringValueList { get; set; } = new();
        public string? FormattedTextValue { get; set; }
        public Guid? DictionaryValueId { get; set; }
        public List<Guid>? DictionaryValueIds { get; set; } = new List<Guid>();
        public Guid? IdValue { get; set; }
        public List<Guid>? IdValueList { get; set; } = new List<Guid>();
        public  List<IdValueWithAttributesDto>? IdValueWithAttributesList { get; set; }
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid AttributeId { get; set; }
        public FileRepositoryType FileRepositoryType { get; set; }

    }
}
