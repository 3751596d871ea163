/*
 * One issue relation record. IssueId comes with nullable ids for each kind of linked item that the
 * assign and remove commands handle, an EmailAddress, and IssueRelationContextId, which matches
 * the RelationContextId those commands send. Attribute values attached to the relation travel in
 * AttributeValues.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.HelpDesk.IssueRelationAttributeValue;

namespace Pelbefen.Web.DTO.HelpDesk.IssueRelation
{
    public class IssueRelationDto : BaseDto
    {
        public Guid? IssueId { get; set; }
        public Guid? ParentIssueId { get; set; }
        public Guid? OrganizationId { get; set; }
        public Guid? PersonId { get; set; }
        public Guid? ContactId { get; set; }
        public Guid? CostCenterId { get; set; }
        public Guid? DocumentId { get; set; }
        public Guid? AssetId { get; set; }
        public Guid? ConfigurationItemId { get; set; }
        public Guid? ServiceCatalogItemId { get; set; }
        public Guid? IssueRelationContextId { get; set; }
        public Guid? FileAttachmentId { get; set; }
        public Guid? TaskId { get; set; }
        public Guid? ProductId { get; set; }
        public string? EmailAddress { get; set; }
        /// <summary>
        /// A plain bool, so it reads false whenever the sender leaves it out.
        /// </summary>
        public bool ExistingAccessPermissionRelation { get; set; }

        public DateTime? CreatedDate { get; set; }
        /// <summary>
        /// Starts null rather than empty, so check for null before iterating. Each entry's GetValue
        /// picks the field that matches its DataType.
        /// </summary>
        public List<IssueRelationAttributeValueDto> AttributeValues { get; set; } = null!;
    }
}
