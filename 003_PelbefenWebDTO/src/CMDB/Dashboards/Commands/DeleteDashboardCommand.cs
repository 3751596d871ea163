/*
 * Requests a dashboard deletion, adding nothing to its base command.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.Dashboards.Commands
{
    public class DeleteDashboardCommand : DeleteCommand
    {
    }
}
