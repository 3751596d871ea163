/*
 * Full read model of a knowledge base post. The title, summary and body each come as a flat
 * string, a translation key and a TranslationDto. Status appears both as an enum and as a status
 * DTO. The type also carries lifecycle dates, the author people, base and category placement,
 * eligible groups, tags, and rating, like, view and solution counters.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBaseCategory;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostStatus;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost
{
    public class KnowledgeBasePostDto : BaseDto
    {
        public Guid Id { get; set; }

        public Guid? ParentId { get; set; }

        public Guid? AuthorId { get; set; }

        public Guid? LastAuthorId { get; set; }

        public string Version { get; set; }

        public string Number { get; set; }

        public string TitleTranslated { get; set; }

        public Guid? TitleId { get; set; }

        public TranslationDto Title { get; set; }

        public string SummaryTranslated { get; set; }

        public Guid? SummaryId { get; set; }

        public TranslationDto Summary { get; set; }

        public string BodyTranslated { get; set; }

        public Guid? BodyId { get; set; }

        public TranslationDto Body { get; set; }

        /// <summary>
        /// Unlike the Type enum below, this is nullable, so a post can come without a status value.
        /// </summary>
        public EKnowledgeBasePostStatus? Status { get; set; }

        public DateTime? CreatedDate { get; set; }

        public DateTime? UpdatedDate { get; set; }

        public DateTime? PublishDate { get; set; }

        public DateTime? ExpirationDate { get; set; }

        public DateTime? ArchiveDate { get; set; }

        public DateTime? DeletedDate { get; set; }

        public KnowledgeBasePostType Type { get; set; }

        public bool System { get; set; }

        public PersonDto Author { get; set; }

        public PersonDto LastAuthor { get; set; }

        public Guid? KnowledgeBaseId { get; set; }

        public Guid? KnowledgeBaseCategoryId { get; set; }

        public KnowledgeBaseCategoryDto KnowledgeBaseCategory { get; set; }

        /// <summary>
        /// Each link item points back to a KnowledgeBasePostDto. Filling both directions therefore
        /// forms a cycle in the object graph, and the same holds for Tags.
        /// </summary>
        public List<KnowledgeBasePostUserConditionalGroupDto> EligibleUserConditionalGroups { get; set; }

        public List<KnowledgeBasePostTagDto> Tags { get; set; }

        public KnowledgeBasePostStatusDto PostStatus { get; set; }

        public int SolutionCount { get; set; }

        /// <summary>
        /// RatingAverage and RatingCount are the counterparts of AvgValue and Count in
        /// KnowledgeBaseAvgPostRateDto. Nothing in this type computes or checks them.
        /// </summary>
        public double RatingAverage { get; set; }

        public int RatingCount { get; set; }

        public int ViewsCount { get; set; }

        public int LikeCount { get; set; }

        public int DislikeCount { get; set; }

        public DateTime? LastReviewDate { get; set; }

        public DateTime? NextReviewDate { get; set; }
    }
}
