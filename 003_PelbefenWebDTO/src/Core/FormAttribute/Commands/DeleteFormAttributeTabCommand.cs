/*
 * Delete command for a form attribute tab, adding nothing to DeleteCommand.
 */
namespace Pelbefen.Web.DTO.Core.FormAttribute.Commands;

public class DeleteFormAttributeTabCommand : DeleteCommand
{
}
