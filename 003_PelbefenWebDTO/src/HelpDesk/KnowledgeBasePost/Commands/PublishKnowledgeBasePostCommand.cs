/*
 * Input for publishing a post: the update target from UpdateCommand, the last author, and optional
 * publish and expiration dates.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Commands
{
    public class PublishKnowledgeBasePostCommand : UpdateCommand
    {
        public Guid? LastAuthorId { get; set; }

        public DateTime? PublishDate { get; set; }

        public DateTime? ExpirationDate { get; set; }
    }
}
