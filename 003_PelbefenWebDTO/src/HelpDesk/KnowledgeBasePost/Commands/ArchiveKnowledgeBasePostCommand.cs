/*
 * Input for archiving a post: the update target from UpdateCommand, plus the last author and the
 * archive date.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Commands
{
    public class ArchiveKnowledgeBasePostCommand : UpdateCommand
    {
        public Guid? LastAuthorId { get; set; }

        public DateTime? ArchiveDate { get; set; }
    }
}
