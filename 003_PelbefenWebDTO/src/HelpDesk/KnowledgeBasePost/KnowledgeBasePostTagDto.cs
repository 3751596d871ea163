/*
 * Link between one post and one tag, holding both ids and optional full objects. The post object
 * leads back through its Tags list to these links.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Tags;

namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost
{
    public class KnowledgeBasePostTagDto : BaseDto
    {
        public Guid Id { get; set; }

        public Guid KnowledgeBasePostId { get; set; }

        public KnowledgeBasePostDto KnowledgeBasePost { get; set; }

        public Guid TagId { get; set; }

        public TagDto Tag { get; set; }
    }
}
