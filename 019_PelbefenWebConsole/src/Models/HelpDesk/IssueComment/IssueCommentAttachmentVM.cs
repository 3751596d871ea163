/*
 * Attachment view model for an issue comment, built either empty for binding or from an attachment
 * DTO, copying its ids and flags.
 */
namespace Pelbefen.Web.Console.Models.HelpDesk.IssueComment;

using Pelbefen.Web.Console.Models.Others;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentAttachment;

public class IssueCommentAttachmentVM
{
    public Guid Id { get; set; }

    public Guid IssueCommentId { get; set; }

    public FileResourceVM FileResource { get; set; }

    public Guid FileResourceId { get; set; }

    public bool ContentAttachment { get; set; }

    public IssueCommentAttachmentVM()
    {

    }

    public IssueCommentAttachmentVM(IssueCommentAttachmentDto dto)
    {
        this.Id = dto.Id;
        this.IssueCommentId = dto.IssueCommentId;
        // FileResource stays null when the DTO carries none, while FileResourceId is still copied,
        // so views must check the nested object before using it.
        if (dto.FileResource != null)
        {
            this.FileResource = new FileResourceVM(dto.FileResource);
        }
        this.FileResourceId = dto.FileResourceId;
        this.ContentAttachment = dto.ContentAttachment;
    }
}
