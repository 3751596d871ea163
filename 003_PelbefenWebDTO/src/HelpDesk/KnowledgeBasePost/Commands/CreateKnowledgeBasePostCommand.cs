/*
 * Input for creating a knowledge base post. It carries the author, number, and the translated
 * title, summary and body with their keys. It also holds status, dates, placement in a base and
 * category, and id lists for eligible groups, tags and attachments.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Commands
{
    public class CreateKnowledgeBasePostCommand : CreateCommand
    {
        public Guid? AuthorId { get; set; }

        public string Number { get; set; }

        public Guid? TitleId { get; set; }

        public TranslationDto Title { get; set; }

        public Guid? SummaryId { get; set; }

        public TranslationDto Summary { get; set; }

        public Guid? BodyId { get; set; }

        public TranslationDto Body { get; set; }

        public Guid? PostStatusId { get; set; }

        public DateTime? CreatedDate { get; set; }

        /// <summary>
        /// This enum is non-nullable, so a request that omits the type binds it as the enum's zero
        /// value.
        /// </summary>
        public KnowledgeBasePostType Type { get; set; }

        public DateTime? PublishDate { get; set; }

        public DateTime? ExpirationDate { get; set; }

        /// <summary>
        /// The id lists here have no initializer, so each is null when the request leaves it out.
        /// </summary>
        public List<Guid> EligibleUserConditionalGroupIds { get; set; }

        public List<Guid> TagIds { get; set; }

        public Guid? KnowledgeBaseId { get; set; }

        public Guid? KnowledgeBaseCategoryId { get; set; }

        public List<Guid> FileAttachmentIds { get; set; }

        public DateTime? LastReviewDate { get; set; }

        public DateTime? NextReviewDate { get; set; }
    }
}
