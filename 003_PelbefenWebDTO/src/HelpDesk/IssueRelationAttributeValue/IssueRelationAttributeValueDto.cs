using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.HelpDesk.IssueRelationAttributeValue
{
    /// <summary>
    /// One attribute value on a relation. Exactly one typed member is meant to hold the value,
    /// chosen by DataType.
    /// </summary>
    public class IssueRelationAttributeValueDto : BaseDto
    {
        public Guid Id { get; set; }

        /// <summary>
        /// Tells us what data type are we serializing into this DTO. 
        /// <para>
        /// We need to lookup for the representation memeber inside of the DTO, e.g: if you receive attribute with the DataType 4 that means that you need to lookup for the <see cref="DictionaryValueId"/> 
        /// </para>
        /// </summary>
        public AttributeDataType DataType { get; set; }
        public bool? BitValue { get; set; }
        public DateTime? DateTimeValue { get; set; }
        public double? NumericValue { get; set; }
        public decimal? DecimalValue { get; set; }
        public string? StringValue { get; set; }
        /// <summary>
        /// The list members are never returned by GetValue, so callers that need multiple values
        /// must read them directly.
        /// </summary>
        public List<string>? StringValueList { get; set; }
        public Guid? DictionaryValueId { get; set; }
        public List<Guid>? DictionaryValueIds { get; set; }

        /// <summary>
        /// Attribute definition ID leads to <see cref="AttributeDefinitionDto"/> list where you can get data type, and depending on the matched case we can find the actual value by looking for the aforementiond memeber in this DTO
        /// </summary>
        public Guid AttributeId { get; set; }
        public AttributeDefinitionDto Attribute { get; set; } = null!;

        /// <summary>
        /// Returns the single typed value that matches DataType, boxed. ShortText and LongText both
        /// come from StringValue, and any unlisted type gives null, just as an unset value does.
        /// </summary>
        public object? GetValue()
        {
            switch (DataType)
            {
                case AttributeDataType.Bit:
                    return BitValue;
                case AttributeDataType.DateTime:
                    return DateTimeValue;
                case AttributeDataType.Numeric:
                    return NumericValue;
                case AttributeDataType.Decimal:
                    return DecimalValue;
                case AttributeDataType.String:
                    return StringValue;
                case AttributeDataType.Descriptive:
                    return StringValue;
                case AttributeDataType.DictionaryValue:
                    return DictionaryValueId;
                // Multi-valued types fall through here, so a null result does not prove the
                // attribute has no value.
                default:
                    return null;
            }
        }
    }
}
