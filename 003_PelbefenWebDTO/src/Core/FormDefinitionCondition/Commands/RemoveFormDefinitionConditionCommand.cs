/*
 * Delete command for a form definition condition that adds nothing to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.FormDefinitionCondition.Commands
{
    public class RemoveFormDefinitionConditionCommand : DeleteCommand
    {
    }
}
