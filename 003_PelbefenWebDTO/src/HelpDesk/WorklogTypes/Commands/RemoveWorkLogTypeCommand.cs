/*
 * Deletes a work log type; adds nothing to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.WorklogTypes.Commands;

public class RemoveWorkLogTypeCommand : DeleteCommand
{
}
