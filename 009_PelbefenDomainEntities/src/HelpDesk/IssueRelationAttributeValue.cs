/*
 * Stores one attribute value owned by an IssueRelation, which it identifies by ParentId. The
 * second constructor copies a configuration-item relation's value into a new row with a fresh Id.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.Relations;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    public class IssueRelationAttributeValue : AttributeValue<IssueRelation>
    {
        public Guid ParentId { get; set; }

        public IssueRelationAttributeValue() { }

        /// <summary>
        /// Copies only the value columns, AttributeId and OrderIndex. The caller must set ParentId
        /// and DralaDexId.
        /// </summary>
        public IssueRelationAttributeValue(CIRelationAttributeValue a)
        {
            Id = Guid.NewGuid();
            DataType = a.DataType;
            BitValue = a.BitValue;
            DateTimeValue = a.DateTimeValue;
            NumericValue = a.NumericValue;
            DecimalValue = a.DecimalValue;
            StringValue = a.StringValue;
            DictionaryValueId = a.DictionaryValueId;
            AttributeId = a.AttributeId;
            OrderIndex = a.OrderIndex;

        }
    }
}
