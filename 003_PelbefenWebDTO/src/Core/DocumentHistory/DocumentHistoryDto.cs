/*
 * Records one change to a document. It holds an integer history type, the document and an optional
 * attribute definition, and the old and new values both as text and as ids. It also records who
 * created, removed or modified the entry and when.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.Document;
using Pelbefen.Web.DTO.Core.UserIdentity;

namespace Pelbefen.Web.DTO.Core.DocumentHistory
{
    public class DocumentHistoryDto : DTO.Common.BaseDto
    {
        public Guid Id { get; set; }
        public int HistoryType { get; set; }
        public Guid DocumentId { get; set; }
        public Guid? AttributeDefinitionId { get; set; }
        public string? OldValueText { get; set; }
        public string? NewValueText { get; set; }
        public Guid? OldValueId { get; set; }
        public Guid? NewValueId { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? RemovedDate { get; set; }
        public DateTime? ModifiedAt { get; set; }
        public Guid? CreatedById { get; set; }
        public Guid? RemovedById { get; set; }
        public Guid? ModifiedById { get; set; }
        /// <summary>
        /// The nested document, attribute definition and user identity objects sit beside their
        /// ids, and nothing here keeps each pair in step.
        /// </summary>
        public DocumentDto? Document { get; set; }
        public AttributeDefinitionDto? AttributeDefinition { get; set; }
        public UserIdentityDto? CreatedBy { get; set; }
        public UserIdentityDto? RemovedBy { get; set; }
        public UserIdentityDto? ModifiedBy { get; set; }
    }
}
