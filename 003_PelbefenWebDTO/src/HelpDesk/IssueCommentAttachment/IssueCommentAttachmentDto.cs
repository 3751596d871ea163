/*
 * Attachment record that ties a file resource to an issue comment through two non-nullable ids. It
 * also carries the FileResource object and a ContentAttachment flag.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.FileResource;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCommentAttachment
{
    public class IssueCommentAttachmentDto : BaseDto
    {
        public Guid Id { get; set; }

        public Guid IssueCommentId { get; set; }

        public FileResourceDto FileResource { get; set; }
        public Guid FileResourceId { get; set; }
        public bool ContentAttachment { get; set; }
    }
}
