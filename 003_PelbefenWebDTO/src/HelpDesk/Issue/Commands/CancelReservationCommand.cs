/*
 * Update command with no added members, so it carries only what UpdateCommand defines.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class CancelReservationCommand : UpdateCommand
{    
}
