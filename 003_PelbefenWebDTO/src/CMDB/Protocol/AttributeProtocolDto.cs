/*
 * Flattens a typed attribute value into three display strings: name, label and value.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System;

namespace Pelbefen.Web.DTO.CMDB.Protocol
{
    public class AttributeProtocolDto
    {
        public AttributeProtocolDto()
        {

        }

        /// <summary>
        /// Dereferences dto and dto.Attribute directly, so either being null throws
        /// NullReferenceException.
        /// </summary>
        public AttributeProtocolDto(AttributeValueDto dto)
        {
            Name = dto.Attribute.Name;
            Label = dto.Attribute.LabelTranslated;
            // Takes the first non-null of the four values in this order, so a bit value wins over
            // all the others. Dates use day.month.year form, so 5 March 2025 at 14:30 gives
            // 05.03.2025 14:30:00. If all four are null, Value is null.
            Value = dto.BitValue?.ToString()
                           ?? dto.DateTimeValue?.ToString("dd.MM.yyyy HH:mm:ss")
                           ?? dto.NumericValue?.ToString()
                           ?? dto.StringValue;
        }

        public string? Name { get; set; }
        public string? Label { get; set; }
        public string? Value { get; set; }
    }
}
