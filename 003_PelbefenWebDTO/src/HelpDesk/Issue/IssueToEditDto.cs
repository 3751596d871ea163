/*
 * Holds the editable form of an issue, with scalar fields and single references as nullable keys
 * and collection links as lists of Guid instead of nested DTOs. File attachments, issue relations
 * and attribute values are the exceptions and stay as full DTOs. No list is initialized, so a
 * collection that was not sent arrives as null rather than empty, and code applying the edit must
 * tell the two apart.
 */
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.FileResource;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation;

namespace Pelbefen.Web.DTO.HelpDesk.Issue
{
    public class IssueToEditDto : BaseDto
    {
        public Guid Id { get; set; }
        public string Number { get; set; }
        public String Subject { get; set; }
        public String Description { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? DueDate { get; set; }
        public DateTime? ClosedDate { get; set; }
        public Guid? CommunicationChannelId { get; set; }
        public Guid? IssueTypeId { get; set; }
        public Guid? IssueCategoryId { get; set; }
        public Guid? IssueUrgencyId { get; set; }
        public Guid? IssuePriorityId { get; set; }
        public Guid? IssueImpactId { get; set; }
        public Guid? IssueStatusId { get; set; }
        public Guid? ReporterId { get; set; }
        public Guid? AuthorId { get; set; }
        public Guid? AssigneeGroupId { get; set; }
        public Guid? ReporterOrganizationId { get; set; }
        /// <summary>
        /// AuthorOrganizationId exists here but IssueDto has no such field, so this value cannot be
        /// filled from an IssueDto directly.
        /// </summary>
        public Guid? AuthorOrganizationId { get; set; }
        public Guid? ServiceRecipientId { get; set; }
        public List<Guid> AssigneePersons { get; set; }
        public List<Guid> Documents { get; set; }
        public List<Guid> CostCenters { get; set; }
        public List<Guid> Issues { get; set; }
        public List<Guid> Organizations { get; set; }
        public List<Guid> ServiceCompanies { get; set; }
        public List<FileResourceDto> FileAttachments { get; set; }
        public List<Guid> Assets { get; set; }
        public List<Guid> Persons { get; set; }
        public List<Guid> ConfigurationItems { get; set; }
        public List<IssueRelationDto> IssueRelationIssue { get; set; }
        public List<AttributeValueDto> AttributeValues { get; set; }
    }
}
