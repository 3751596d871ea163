/*
 * Delete command that unlinks one person from a post within a given context, each named by a
 * non-nullable Guid.
 */
namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelation.Commands
{
    using Pelbefen.Web.DTO.Common.Commands;

    public class RemoveAssignmentPersonToKnowledgeBasePostCommand : DeleteCommand
    {
        public Guid PostId { get; set; }

        public Guid ContextId { get; set; }

        public Guid PersonId { get; set; }
    }
}
