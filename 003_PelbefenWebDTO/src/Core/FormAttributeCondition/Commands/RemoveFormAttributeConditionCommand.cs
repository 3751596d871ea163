/*
 * Delete command for a condition, adding nothing to DeleteCommand.
 */
namespace Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

public class RemoveFormAttributeConditionCommand : DeleteCommand
{
}
