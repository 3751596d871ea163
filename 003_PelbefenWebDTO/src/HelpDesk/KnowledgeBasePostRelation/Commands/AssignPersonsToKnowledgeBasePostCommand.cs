/*
 * Create command that links a list of persons to a post under one RelationContextId; none of its
 * fields carries a validation attribute.
 */
namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelation.Commands
{
    using System.ComponentModel.DataAnnotations;

    using Pelbefen.Web.DTO.Common.Commands;

    public class AssignPersonsToKnowledgeBasePostCommand : CreateCommand
    {
        public Guid KnowledgeBasePostId { get; set; }

        public List<Guid> PersonIds { get; set; }

        public Guid RelationContextId { get; set; }
    }
}
