/*
 * Carries a comment's text, its attachment picker and file resource ids for one issue; only
 * Content is required by model validation.
 */
using Pelbefen.Web.Console.Models.Others;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueComment;

public class IssueAnonymousCommentFormVM
{
    public Guid DralaDexId { get; set; }

    public Guid? Id { get; set; }

    public Guid IssueId { get; set; }


    [Required]
    public string Content { get; set; }

    public SelectAttachmentsVM FileUpload { get; set; }

    public List<Guid> FileResourceIds { get; set; }
}
