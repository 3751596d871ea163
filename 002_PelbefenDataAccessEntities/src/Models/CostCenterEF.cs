/*
 * Cost center entity with a name, number, sub-number and description, relations to documents,
 * issues, organizations and other cost centers, and its own attribute values.
 */
using System.Collections.Generic;
using Pelbefen.DataAccess.Entities.ModelPartials;

namespace Pelbefen.DataAccess.Entities.Models
{
    /// <summary>
    /// No constructor sets the collections, so all five are null on a new instance until assigned.
    /// </summary>
    public class CostCenterEF : HorizonEntityBase, IAttributeHolder<CostCenterEF>
    {
        public string Name { get; set; }
        public string Number { get; set; }
        public string SubNumber { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// LastAutoNumber is a plain int that starts at 0. Nothing in this class increments it.
        /// </summary>
        public int LastAutoNumber { get; set; }

        public ICollection<DocumentRelationEF> DocumentRelation { get; set; }
        public ICollection<IssueRelationEF> IssueRelation { get; set; }

        public ICollection<AttributeValueEF<CostCenterEF>> AttributeValues { get; set; }
        public ICollection<OrganizationRelationEF> OrganizationRelation { get; set; }
        public ICollection<CostCenterRelationEF> CostCenterRelationCostCenter { get; set; }
    }
}
