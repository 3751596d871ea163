/*
 * Delete request for a knowledge base; it adds nothing to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBase.Commands
{
    public class RemoveKnowledgeBaseCommand : DeleteCommand
    {
    }
}
