/*
 * Update command for a relation with the same three optional ids as the create command.
 */
namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelation.Commands
{
    using System.ComponentModel.DataAnnotations;

    using Pelbefen.Web.DTO.Common.Commands;

    public class UpdateKnowledgeBasePostRelationCommand : UpdateCommand
    {
        public Guid? KnowledgeBasePostId { get; set; }

        public Guid? KnowledgeBaseId { get; set; }

        public Guid? KnowledgeBaseCategoryId { get; set; }
    }
}
