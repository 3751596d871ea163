/*
 * Delete request for a prompt definition; it adds nothing to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AI.AIPromptDefinition.Commands
{
    public class DeleteAIPromptDefinitionCommand: DeleteCommand
    {
    }
}
