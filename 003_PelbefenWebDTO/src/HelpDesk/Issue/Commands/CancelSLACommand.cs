/*
 * Update command that adds one non-nullable SLA id to what UpdateCommand carries.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class CancelSLACommand : UpdateCommand
{
    public Guid SlaId { get; set; }
}
