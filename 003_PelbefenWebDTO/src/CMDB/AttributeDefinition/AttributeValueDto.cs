/*
 * Returns one stored attribute value, with one nullable slot per kind of value beside the DataType
 * enum. AttributeId is a non-nullable Guid, while the full Attribute definition is nullable.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.AttributeDefinition
{
	public class AttributeValueDto : BaseDto
	{
		public Guid Id { get; set; }
		public AttributeDataType DataType { get; set; }

		public bool? BitValue { get; set; }
		public DateTime? DateTimeValue { get; set; }
		public decimal? DecimalValue { get; set; }
		public double? NumericValue { get; set; }
		public string? StringValue { get; set; }
		public List<string>? StringValueList { get; set; }
        public Guid? DictionaryValueId { get; set; }
        public List<Guid>? DictionaryValueIds { get; set; }

        public Guid AttributeId { get; set; }
		public AttributeDefinitionDto? Attribute { get; set; }
	}
}
