/*
 * Create command attaching file attachments to one issue by id. Its one ContentAttachment flag
 * covers the whole batch.
 */
using System.ComponentModel.DataAnnotations;

using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands
{
    public class AssignAttachmentsToIssueCommand : CreateCommand
    {
        [Required(ErrorMessage = ValidationMessages.Required)]
        public Guid IssueId { get; set; }

        /// <summary>
        /// Null until set. An empty list satisfies Required.
        /// </summary>
        [Required(ErrorMessage = ValidationMessages.Required)]
        public List<Guid> FileAttachmentIds { get; set; } = null!;
        /// <summary>
        /// Defaults to false when the client omits it.
        /// </summary>
        public bool ContentAttachment { get; set; }
    }
}
