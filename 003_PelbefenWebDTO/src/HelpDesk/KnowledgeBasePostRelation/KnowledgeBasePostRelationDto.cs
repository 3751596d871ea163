/*
 * Full relation record. It pairs optional ids for a post, a knowledge base, a category and a file
 * attachment with a nested DTO for each, so one type can describe whichever link a row holds. Any
 * id and its DTO may be null, independently of the others.
 */
namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelation
{
    using Pelbefen.Web.DTO.Common;
    using Pelbefen.Web.DTO.Core.FileResource;
    using Pelbefen.Web.DTO.HelpDesk.KnowledgeBase;
    using Pelbefen.Web.DTO.HelpDesk.KnowledgeBaseCategory;
    using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;

    public class KnowledgeBasePostRelationDto : BaseDto
    {
        public Guid Id { get; set; }

        public Guid? KnowledgeBasePostId { get; set; }

        public Guid? KnowledgeBaseId { get; set; }

        public Guid? KnowledgeBaseCategoryId { get; set; }

        public Guid? FileAttachmentId { get; set; }

        public KnowledgeBaseCategoryDto? KnowledgeBaseCategory { get; set; }

        public KnowledgeBasePostDto? KnowledgeBasePost { get; set; }

        public KnowledgeBaseDto? KnowledgeBase { get; set; }

        public FileResourceDto? FileAttachment { get; set; }
    }
}
