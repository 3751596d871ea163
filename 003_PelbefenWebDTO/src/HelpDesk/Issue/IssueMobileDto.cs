/*
 * Defines issue shapes for a mobile client. IssueMobileDto carries text fields and timestamps,
 * with related records as bare keys, assignees as a list of Guid and attachments as full file
 * DTOs. Its Id is nullable and Reporter is a single string rather than a key. Two small classes
 * pair a translated name with a color for status and for priority.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.FileResource;

namespace Pelbefen.Web.DTO.HelpDesk.Issue;

public class IssueStatusMobileDto
{
    public string NameTranslated { get; set; }
    public string Color { get; set; }
}

public class IssuePriorityMobileDto
{
    public string NameTranslated { get; set; }
    public string Color { get; set; }
}

public class IssueMobileDto: BaseDto
{
    public Guid? Id { get; set; }
    public string Number { get; set; }
    public string Subject { get; set; }
    public string Description { get; set; }
    public string DescriptionPlainText { get; set; }

    public string Reporter { get; set; }
    public Guid? ServiceRecipientId { get; set; }
    public Guid? TypeId { get; set; }
    public Guid? CategoryId { get; set; }
    public Guid? StatusId { get; set; }
    public Guid? PriorityId { get; set; }

    public DateTime? CreatedDate { get; set; }
    public DateTime? ClosedDate { get; set; }
    public DateTime? ConfirmationDate { get; set; }
    public Guid? AssigneeGroupId { get; set; }

    public List<Guid> Assignees { get; set; }
    public List<FileResourceDto> Attachments { get; set; }
}
