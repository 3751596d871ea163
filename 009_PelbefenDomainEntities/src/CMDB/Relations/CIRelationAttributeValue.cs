/*
 * Relation attribute value that can be built empty for new rows or copied from a persisted EF row.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.Domain.Entities.CMDB.Relations
{
    public class CIRelationAttributeValue : AttributeValue<CIRelation>
    {
        public CIRelationAttributeValue() { }
        /// <summary>
        /// Copies identity and every typed value field; the row's DefinitionId becomes AttributeId,
        /// while Attribute, DictionaryValueIds and StringValueList are not filled here.
        /// </summary>
        public CIRelationAttributeValue(AttributeValueEF<ConfigurationItemRelationEF> attribute)
        {
            Id = attribute.Id;
            DralaDexId = attribute.DralaDexId;

            DataType = attribute.DataType;
            BitValue = attribute.BitValue;
            DateTimeValue = attribute.DateTimeValue;
            NumericValue = attribute.NumericValue;
            DecimalValue = attribute.DecimalValue;
            StringValue = attribute.StringValue;
            DictionaryValueId = attribute.DictionaryValueId;

            AttributeId = attribute.DefinitionId;
            OrderIndex = attribute.OrderIndex;
        }
    }
}
