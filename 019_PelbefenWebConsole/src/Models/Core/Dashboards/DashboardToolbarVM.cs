/*
 * Carries the optional dashboard id and the module that a dashboard toolbar is shown for, both set
 * through the constructor.
 */
using Pelbefen.Web.Console.Models;
using Pelbefen.Shared.Common;
using System;

namespace Pelbefen.Web.Console.Models.Core.Dashboards;

public class DashboardToolbarVM
{
    public DashboardToolbarVM(Guid? dashboardId, MHModule module)
    {
        DashboardId = dashboardId;
        Module = module;
    }

    public Guid? DashboardId { get; set; }

    public MHModule Module { get; set; }
}
