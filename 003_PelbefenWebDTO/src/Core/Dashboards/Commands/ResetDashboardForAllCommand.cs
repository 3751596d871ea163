/*
 * Dashboard reset request built on UpdateCommand, adding no fields.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.Dashboards.Commands;

public class ResetDashboardForAllCommand : UpdateCommand
{
}
