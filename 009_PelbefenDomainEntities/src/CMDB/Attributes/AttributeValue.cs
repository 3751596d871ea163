/*
 * Entity holding one attribute value in typed slots, one per data type, plus list slots for
 * strings and dictionary ids. DataType picks the slot that GetValue returns, while AnyValuNotNull
 * reports whether any slot at all is filled.
 */
using Newtonsoft.Json;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.CMDB.Attributes;

public class AttributeValue : BaseModel
{
    public AttributeDataType DataType { get; set; }
    public bool? BitValue { get; set; }
    public DateTime? DateTimeValue { get; set; }
    public double? NumericValue { get; set; }
    public decimal? DecimalValue { get; set; }
    public string StringValue { get; set; }
    public List<string> StringValueList { get; set; }
    public Guid? DictionaryValueId { get; set; }
    public List<Guid> DictionaryValueIds { get; set; }
    public Guid AttributeId { get; set; }
    public AttributeDefinition Attribute { get; set; }
    public int OrderIndex { get; set; }

    /// <summary>
    /// Checks every slot regardless of DataType. An empty string or empty list counts as no value,
    /// but BitValue false or NumericValue 0 counts as a value.
    /// </summary>
    public bool AnyValuNotNull
    {
        get 
        {
            return BitValue != null || DateTimeValue != null || NumericValue != null || DecimalValue != null ||
                   !string.IsNullOrEmpty( StringValue) || StringValueList != null && StringValueList.Count>0 || DictionaryValueId != null || DictionaryValueIds!=null && DictionaryValueIds.Count >0; 
        }
    }

    /// <summary>
    /// String and FormattedTextValue both read StringValue, and Decimal reads DecimalValue while
    /// Numeric reads NumericValue. The list slots are never returned, and any other DataType gives
    /// null.
    /// </summary>
    public object GetValue()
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
            case AttributeDataType.FormattedTextValue:
                return StringValue;
            case AttributeDataType.DictionaryValue:
                return DictionaryValueId;
        }

        return null;
    }

}
