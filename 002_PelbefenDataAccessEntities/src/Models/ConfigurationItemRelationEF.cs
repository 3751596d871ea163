/*
 * Directed link from a parent configuration item to a child item, of a given relation type. It has
 * optional structure scope, the issues that created or disabled it, who created, updated, disabled
 * or removed it and when, and custom attribute values.
 */
using System;
using System.Collections.Generic;
using Pelbefen.DataAccess.Entities.ModelPartials;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class ConfigurationItemRelationEF : HorizonEntityBase, IAttributeHolder<ConfigurationItemRelationEF>, IModificationInformation
    {
        public ConfigurationItemRelationEF()
        {
            // AttributeValues starts as an empty set, so values can be added to a new relation
            // directly.
            AttributeValues = new HashSet<AttributeValueEF<ConfigurationItemRelationEF>>();
        }

        /// <summary>
        /// Both item Ids and the type Id are non-nullable Guids, so every relation needs a parent,
        /// a child and a type.
        /// </summary>
        public Guid ParentConfigurationItemId { get; set; }
        public Guid ChildConfigurationItemId { get; set; }
        public Guid ConfigurationItemRelationTypeId { get; set; }
        public Guid? OrganizationalStructureId { get; set; }
        public OrganizationalStructureEF OrganizationalStructure { get; set; }
        public Guid? LocationStructureId { get; set; }
        public LocationStructureEF LocationStructure { get; set; }
        public Guid? CreatingIssueId { get; set; }
        public IssueEF CreatingIssue { get; set; }
        public Guid? CreatingIssueRelationId { get; set; }
        public IssueRelationEF CreatingIssueRelation { get; set; }

        /// <summary>
        /// Each actor is kept twice: as a string, and as a nullable user Id with its navigation.
        /// Nothing in this class ties one to the other.
        /// </summary>
        public string CreatedBy { get; set; }
        public Guid? CreatedByUserId { get; set; }
        public UserIdentityEF CreatedByUser { get; set; }

        /// <summary>
        /// CreatedDate and UpdatedDate are non-nullable, unlike DisabledDate and RemovedDate, where
        /// null means no date is recorded.
        /// </summary>
        public DateTime CreatedDate { get; set; }
    
        public string UpdatedBy { get; set; }
        public Guid? UpdatedByUserId { get; set; }
        public UserIdentityEF UpdatedByUser { get; set; }

        public DateTime UpdatedDate { get; set; }
    

    

        /// <summary>
        /// Disabling can point to an issue and to an issue relation, mirroring the creating-issue
        /// pair above.
        /// </summary>
        public Guid? DisablingIssueId { get; set; }
        public IssueEF DisablingIssue { get; set; }
        public Guid? DisablingIssueRelationId { get; set; }
        public IssueRelationEF DisablingIssueRelation { get; set; }

        public bool Disabled { get; set; }
        public string DisabledBy { get; set; }
        public Guid? DisabledByUserId { get; set; }
        public UserIdentityEF DisabledByUser { get; set; }
        public DateTime? DisabledDate { get; set; }

        public string RemovedBy { get; set; }
        public Guid? RemovedByUserId { get; set; }
        public UserIdentityEF RemovedByUser { get; set; }
        public DateTime? RemovedDate { get; set; }


        public bool InheritedFromUserGroup { get; set; }

        public ConfigurationItemEF ChildConfigurationItem { get; set; }
        public ConfigurationItemRelationTypeEF ConfigurationItemRelationType { get; set; }
        public ConfigurationItemEF ParentConfigurationItem { get; set; }
        public ICollection<AttributeValueEF<ConfigurationItemRelationEF>> AttributeValues { get; set; }
    
    }
}
