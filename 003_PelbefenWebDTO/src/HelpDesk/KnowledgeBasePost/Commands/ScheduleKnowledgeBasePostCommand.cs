/*
 * Input for scheduling a post with dates and a target status.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Commands
{
    public class ScheduleKnowledgeBasePostCommand : UpdateCommand
    {
        public Guid? LastAuthorId { get; set; }

        public DateTime? PublishDate { get; set; }

        public DateTime? ExpirationDate { get; set; }

        /// <summary>
        /// This is non-nullable, so an omitted status binds as the enum's zero value.
        /// </summary>
        public EKnowledgeBasePostStatus Status { get; set; }
    }
}
