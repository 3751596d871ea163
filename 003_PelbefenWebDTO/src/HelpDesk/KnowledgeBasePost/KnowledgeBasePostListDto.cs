/*
 * Flat list row for a post: its id and title, plus the names of its base and category as plain
 * strings.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost
{
    public class KnowledgeBasePostListDto : BaseDto
    {
        public Guid Id { get; set; }

        public string Title { get; set; }

        public string KnowledgeBaseName { get; set; }

        public string KnowledgeBaseCategoryName { get; set; }
    }
}
