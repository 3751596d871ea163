/*
 * Delete command for a post status that carries only what DeleteCommand defines.
 */
namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostStatus.Commands
{
    using Pelbefen.Web.DTO.Common.Commands;

    public class RemoveKnowledgeBasePostStatusCommand : DeleteCommand
    {
    }
}
