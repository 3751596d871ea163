/*
 * Links an issue to other records. Each target is a nullable Guid key with a matching navigation,
 * such as a parent issue, person, contact, asset, document, file, task, product, knowledge base
 * post or user group, and an email address can be given as text. IssueId and ParentIssueId fill
 * IssueEF's IssueRelationIssue and IssueRelationParentIssue collections through the
 * InverseProperty attributes there. IssueRelationContextId can give the row a relation kind.
 * Nothing in the class limits how many targets one row sets.
 */
using System;
using System.Collections.Generic;
using Pelbefen.DataAccess.Entities.ModelPartials;

#nullable disable
namespace Pelbefen.DataAccess.Entities.Models
{
    public partial class IssueRelationEF : HorizonEntityBase, IIssueUpdatingComponent
    {
        public Guid? IssueId { get; set; }
        public Guid? ParentIssueId { get; set; }
        public Guid? OrganizationId { get; set; }
        public Guid? PersonId { get; set; }
        public Guid? ContactId { get; set; }
        public Guid? ProjectId { get; set; }
        public Guid? CostCenterId { get; set; }
        public Guid? DocumentId { get; set; }
        public Guid? AssetId { get; set; }
        public Guid? ConfigurationItemId { get; set; }
        public Guid? ServiceCatalogItemId { get; set; }
        public Guid? IssueRelationContextId { get; set; }

        /// <summary>
        /// Points to a FileResourceEF through the FileAttachment navigation.
        /// </summary>
        public Guid? FileAttachmentId { get; set; }
        public Guid? TaskId { get; set; }
        public DateTime? CreatedDate { get; set; }
        /// <summary>
        /// Points to an AttributeDefinitionEF through the Attribute navigation, not to an attribute
        /// value.
        /// </summary>
        public Guid? AttributeId { get; set; }
        public Guid? ProductId { get; set; }

        public Guid? WarehouseDocumentId { get; set; }
        public Guid? OrganizationalStructureId { get; set; }

        public Guid? LocationStructureId { get; set; }

        public string EmailAddress { get; set; }
        public bool ExistingAccessPermissionRelation { get; set; }
        /// <summary>
        /// AbsentPersonId is a second person key, separate from PersonId, with its own AbsentPerson
        /// navigation.
        /// </summary>
        public Guid? AbsentPersonId { get; set; }
        public Guid? KnowledgeBasePostId { get; set; }
        public Guid? UserGroupId { get; set; }

        public AssetEF Asset { get; set; }
        public ConfigurationItemEF ConfigurationItem { get; set; }
        public ContactEF Contact { get; set; }
        public ProjectEF Project { get; set; }
        public CostCenterEF CostCenter { get; set; }
        public DocumentEF Document { get; set; }
        public IssueEF Issue { get; set; }
        public OrganizationEF Organization { get; set; }
        public IssueEF ParentIssue { get; set; }
        public PersonEF Person { get; set; }
        public IssueRelationContextEF IssueRelationContext { get; set; }
        public FileResourceEF FileAttachment { get; set; }
        public TaskEF Task { get; set; }
        public AttributeDefinitionEF Attribute { get; set; }
        public ProductEF Product { get; set; }
        public WarehouseDocumentEF WarehouseDocument { get; set; }

        public LocationStructureEF LocationStructure { get; set; }
        public OrganizationalStructureEF OrganizationalStructure { get; set; }

        /// <summary>
        /// Unlike the other collections here, AttributeValues is typed as List rather than
        /// ICollection.
        /// </summary>
        public List<AttributeValueEF<IssueRelationEF>> AttributeValues { get; set; }
        public ICollection<IssueApprovalRelationEF> IssueApprovalRelations { get; set; }
        public PersonEF AbsentPerson { get; set; }
        public KnowledgeBasePostEF KnowledgeBasePost { get; set; }

        public UserGroupEF UserGroup { get; set; }
        /// <summary>
        /// Returns IssueId, which may be null. A row that only sets ParentIssueId yields null here,
        /// because the parent side is not treated as the owning issue.
        /// </summary>
        public Guid? GetIssueId() => this.IssueId;
    }
}
