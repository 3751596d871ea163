/*
 * Summary read model of a post. The title, summary and author names are plain strings in place of
 * translations and person objects, alongside dates, counters and placement ids.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Tags;

namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost
{
    public class KnowledgeBasePostSummaryDto : BaseDto
    {
        public Guid Id { get; set; }

        public Guid? ParentId { get; set; }

        public string Number { get; set; }

        public string Version { get; set; }

        public string Title { get; set; }

        public string Summary { get; set; }

        /// <summary>
        /// Here the status is only an id, not the enum used by KnowledgeBasePostDto.
        /// </summary>
        public Guid? PostStatusId { get; set; }

        public DateTime? CreatedDate { get; set; }

        public DateTime? UpdatedDate { get; set; }

        public DateTime? PublishDate { get; set; }

        public DateTime? ExpirationDate { get; set; }

        public DateTime? ArchiveDate { get; set; }

        public DateTime? DeletedDate { get; set; }

        public string AuthorFullName { get; set; }

        public string LastAuthorFullName { get; set; }

        public int SolutionCount { get; set; }

        public double RatingAverage { get; set; }

        public int RatingCount { get; set; }

        public int ViewsCount { get; set; }

        public int LikeCount { get; set; }

        public int DislikeCount { get; set; }

        public Guid? KnowledgeBaseId { get; set; }

        public Guid? KnowledgeBaseCategoryId { get; set; }

        /// <summary>
        /// Tags appear three ways: as strings here, as TagInlineDto items in TagsList, and as ids
        /// in TagIds. Nothing in this type keeps the three in step.
        /// </summary>
        public List<string> Tags { get; set; }

        public List<TagInlineDto> TagsList { get; set; }

        public List<Guid> TagIds { get; set; }
    }
}
