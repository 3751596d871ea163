/*
 * Create command for a relation built from three optional ids (post, knowledge base, category),
 * any of which may be null.
 */
namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelation.Commands
{
    using Microsoft.AspNetCore.Http;

    using Pelbefen.Web.DTO.Common.Commands;

    public class CreateKnowledgeBasePostRelationCommand : CreateCommand
    {
        public Guid? KnowledgeBasePostId { get; set; }

        public Guid? KnowledgeBaseId { get; set; }

        public Guid? KnowledgeBaseCategoryId { get; set; }
    }
}
