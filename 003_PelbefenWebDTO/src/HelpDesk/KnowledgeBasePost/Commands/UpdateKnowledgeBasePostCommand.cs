/*
 * Input for updating a post. It carries the translated title, summary and body with their keys,
 * the number, status and dates, the base and category placement, and the group and tag id lists.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Commands
{
    public class UpdateKnowledgeBasePostCommand : UpdateCommand
    {
        public Guid? LastAuthorId { get; set; }

        public Guid? TitleId { get; set; }

        public TranslationDto Title { get; set; }

        public Guid? SummaryId { get; set; }

        public TranslationDto Summary { get; set; }

        public Guid? BodyId { get; set; }

        public TranslationDto Body { get; set; }

        public string Number { get; set; }

        public Guid? StatusId { get; set; }

        public DateTime? UpdatedDate { get; set; }

        public DateTime? PublishDate { get; set; }

        public DateTime? ExpirationDate { get; set; }

        /// <summary>
        /// This starts as an empty list, so a request that leaves it out yields an empty list
        /// rather than null, unlike in the create command.
        /// </summary>
        public List<Guid> EligibleUserConditionalGroupIds { get; set; } = new List<Guid>();

        /// <summary>
        /// Tag ids get the same empty default as the group ids.
        /// </summary>
        public List<Guid> TagIds { get; set; } = new List<Guid>();

        public Guid? KnowledgeBaseId { get; set; }

        public Guid? KnowledgeBaseCategoryId { get; set; }

        public DateTime? LastReviewDate { get; set; }

        public DateTime? NextReviewDate { get; set; }
    }
}
