/*
 * Delete command for a location that adds nothing to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.LocationStructure.Commands
{
    public class RemoveLocationStructureCommand : DeleteCommand
    {
    }
}
