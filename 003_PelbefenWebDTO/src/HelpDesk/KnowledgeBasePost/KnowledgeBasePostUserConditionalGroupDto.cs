/*
 * Link between one post and one user conditional group, holding both ids and the full objects. The
 * post object's EligibleUserConditionalGroups list holds these same links.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.UserConditionalGroup;

namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost
{
    public class KnowledgeBasePostUserConditionalGroupDto : BaseDto
    {
        public Guid KnowledgeBasePostId { get; set; }

        public Guid UserConditionalGroupId { get; set; }

        public KnowledgeBasePostDto KnowledgeBasePost { get; set; }

        public UserConditionalGroupDto UserConditionalGroup { get; set; }
    }
}
