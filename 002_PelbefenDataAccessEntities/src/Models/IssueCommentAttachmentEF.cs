
/*
 * Attaches one stored file to an issue comment through required Ids, with a ContentAttachment
 * flag.
 */
namespace Pelbefen.DataAccess.Entities.Models
{
    using System;

    public partial class IssueCommentAttachmentEF : HorizonEntityBase
    {
        public System.Guid IssueCommentId { get; set; }

        public FileResourceEF FileResource { get; set; }
        public System.Guid FileResourceId { get; set; }
        public bool ContentAttachment { get; set; }
    }
}
