/*
 * A document with its type, sender and recipient people and organizations, status, validity dates,
 * signature data, values and audit fields. Its links to other documents and related items go
 * through DocumentRelationEF rows, seen from two sides: rows where this document is the Document
 * and rows where it is the ParentDocument. Attribute values, issue relations and asset relations
 * hang off it as further collections.
 */
using LinqToDB.Mapping;
using Pelbefen.DataAccess.Entities.ModelPartials;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class DocumentEF : HorizonEntityBase,
        IAttributeHolder<DocumentEF>,
        IModificationInformation
    {
        /// <summary>
        /// Only the two document-relation collections are created here, so they are never null on a
        /// new instance. IssueRelation, AttributeValues and AssetRelation stay null until loaded or
        /// assigned.
        /// </summary>
        public DocumentEF()
        {
            DocumentRelationDocument = new HashSet<DocumentRelationEF>();
            DocumentRelationParentDocument = new HashSet<DocumentRelationEF>();
        }

        public Guid? SenderId { get; set; }
        public Guid? RecipientId { get; set; }

        public string Number { get; set; }
        public string Name { get; set; }
        public string Subject { get; set; }
        public string Description { get; set; }
        public DateTime? DateOfWriting { get; set; }
        public DateTime? ReceivedDate { get; set; }
        public DateTime? PostedDate { get; set; }
        public Guid DocumentTypeId { get; set; }

        public Guid? SenderOrganizationId { get; set; }
        public Guid? RecipientOrganizationId { get; set; }

        public virtual DocumentTypeEF DocumentType { get; set; }
        public virtual PersonEF Recipient { get; set; }
        public virtual PersonEF Sender { get; set; }

        public virtual OrganizationEF SenderOrganization { get; set; }
        public virtual OrganizationEF RecipientOrganization { get; set; }


        public virtual OrganizationalStructureEF OrganizationalStructure { get; set; }
        public Guid? OrganizationalStructureId { get; set; }

        public virtual LocationStructureEF LocationStructure { get; set; }
        public Guid? LocationStructureId { get; set; }

        public virtual DocumentStatusEF DocumentStatus { get; set; }
        public Guid? DocumentStatusId { get; set; }

        /// <summary>
        /// ValidFrom comes with four separate ValidTo dates, all nullable. InValid is an
        /// independent flag that this class does not derive from them.
        /// </summary>
        public DateTime? ValidFrom { get; set; }
        public DateTime? ValidTo { get; set; }
        public DateTime? ValidTo2 { get; set; }
        public DateTime? ValidTo3 { get; set; }
        public DateTime? ValidTo4 { get; set; }
        public bool InValid { get; set; }

        public DateTime? DateOfSignature { get; set; }
        public string? PlaceOfSignature { get; set; }
        public virtual OrganizationEF ContractingOrganization { get; set; }
        public Guid? ContractingOrganizationId { get; set; }

        /// <summary>
        /// Net and gross are stored separately and may both be null; nothing here computes one from
        /// the other.
        /// </summary>
        public decimal? NetValue { get; set; }
        public decimal? GrossValue { get; set; }

        public string? Department { get; set; }
        /// <summary>
        /// AutoNumber is not nullable, so it is 0 until set, while PositionNumber and
        /// SubPositionNumber may be null.
        /// </summary>
        public int AutoNumber { get; set; }
        public int? PositionNumber { get; set; }
        public int? SubPositionNumber { get; set; }

        public string? Color { get; set; }

        public string? PhoneNumber { get; set; }

        //relations
        [InverseProperty(nameof(DocumentRelationEF.Document))]
        public virtual ICollection<DocumentRelationEF> DocumentRelationDocument { get; set; }
        /// <summary>
        /// The InverseProperty attributes tell the mapping which of DocumentRelationEF's two
        /// DocumentEF navigations each collection follows. This one follows ParentDocument, and the
        /// collection above follows Document.
        /// </summary>
        [InverseProperty(nameof(DocumentRelationEF.ParentDocument))]
        public virtual ICollection<DocumentRelationEF> DocumentRelationParentDocument { get; set; }
        public virtual ICollection<IssueRelationEF> IssueRelation { get; set; }
        public virtual ICollection<AttributeValueEF<DocumentEF>> AttributeValues { get; set; }

        public ICollection<AssetRelationEF> AssetRelation { get; set; }

        public string? CreatedBy { get; set; }
        public Guid? CreatedByUserId { get; set; }
        public virtual UserIdentityEF? CreatedByUser { get; set; }
        /// <summary>
        /// CreatedDate and UpdatedDate are not nullable, so unset values become DateTime.MinValue;
        /// only RemovedDate can be null. Each audit step keeps a text name, a user id and a user
        /// navigation.
        /// </summary>
        public DateTime CreatedDate { get; set; }

        public string? UpdatedBy { get; set; }
        public Guid? UpdatedByUserId { get; set; }
        public virtual UserIdentityEF? UpdatedByUser { get; set; }
        public DateTime UpdatedDate { get; set; }

        public string? RemovedBy { get; set; }
        public Guid? RemovedByUserId { get; set; }
        public virtual UserIdentityEF? RemovedByUser { get; set; }
        public DateTime? RemovedDate { get; set; }

        public string? Barcode { get; set; }
        public string? ReferenceNumber { get; set; }
    }
}
