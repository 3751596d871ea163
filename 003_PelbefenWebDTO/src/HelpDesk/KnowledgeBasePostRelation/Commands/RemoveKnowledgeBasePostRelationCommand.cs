/*
 * Delete command for a relation that carries only what DeleteCommand defines.
 */
namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelation.Commands
{
    using Pelbefen.Web.DTO.Common.Commands;

    public class RemoveKnowledgeBasePostRelationCommand : DeleteCommand
    {
    }
}
