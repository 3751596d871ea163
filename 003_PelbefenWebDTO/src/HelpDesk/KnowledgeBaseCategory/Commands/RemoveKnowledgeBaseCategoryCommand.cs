/*
 * Delete command for a category that carries only what DeleteCommand defines.
 */
namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBaseCategory.Commands
{
    using Pelbefen.Web.DTO.Common.Commands;

    public class RemoveKnowledgeBaseCategoryCommand : DeleteCommand
    {
    }
}
