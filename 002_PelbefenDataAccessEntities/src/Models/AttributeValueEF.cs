/*
 * Attribute value row owned by a parent entity of type TParent. Each typed column holds one kind
 * of value, and DataType tells GetValue which column to return, so callers get the value without
 * switching on the type themselves.
 */
using System;
using Pelbefen.DataAccess.Entities.ModelPartials;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.Shared;
using Pelbefen.Utilities.Others;

namespace Pelbefen.DataAccess.Entities.Models;

public class AttributeValueEF<TParent> : HorizonEntityBase, IAttributeValue, IIdentifiable<Guid>
{
    public AttributeDataType DataType { get; set; }

    public bool? BitValue { get; set; }
    public DateTime? DateTimeValue { get; set; }
    public double? NumericValue { get; set; }
    public decimal? DecimalValue { get; set; }
    public string? StringValue { get; set; }
    public Guid? DictionaryValueId { get; set; }

    public DictionaryValueEF DictionaryValue { get; set; }

    // Navigation
    public Guid ParentId { get; set; }
    public TParent Parent { get; set; }

    public Guid DefinitionId { get; set; }
    public AttributeDefinitionEF Definition { get; set; }
    public int OrderIndex { get; set; }

    /// <summary>
    /// Returns the column chosen by DataType, boxed. A null column, or a type not listed, gives
    /// null. For example, DataType Numeric with NumericValue 2.5 returns 2.5 even when StringValue
    /// is also set. String and FormattedTextValue both read StringValue, and DictionaryValue
    /// returns the Id rather than the DictionaryValue navigation.
    /// </summary>
    public object GetValue()
    {
        return DataType switch
        {
            AttributeDataType.Bit => BitValue,
            AttributeDataType.DateTime => DateTimeValue,
            AttributeDataType.Numeric => NumericValue,
            AttributeDataType.Decimal => DecimalValue,
            AttributeDataType.String => StringValue,
            AttributeDataType.FormattedTextValue => StringValue,
            AttributeDataType.DictionaryValue => DictionaryValueId,
            _ => null
        };
    }
}
