/*
 * Delete command for service categories, adding no members to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.ServiceCategory.Commands;

public class RemoveServiceCategoryCommand : DeleteCommand
{

}
