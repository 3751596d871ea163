/*
 * Gathers what a toolbar on an element's details dashboard needs: the optional dashboard, the
 * module, the optional system type code, the element's id and whether the element is active. The
 * constructor sets every property.
 */
using System;
using Pelbefen.Web.Console.Models;
using Pelbefen.Shared.Common;

namespace Pelbefen.Web.Console.Models.Core.Dashboards;

public class DetailsDashboardToolbarVM
{
    public Guid? DashboardId { get; set; }

    public MHModule Module { get; set; }

    public Guid? SystemTypeCode { get; set; }

    public Guid ElementId { get; set; }

    public bool ElementIsActive { get; set; }

    public DetailsDashboardToolbarVM(Guid? dashboardId, MHModule module, Guid? systemTypeCode, Guid elementId, bool elementIsActive)
    {
        DashboardId = dashboardId;
        Module = module;
        SystemTypeCode = systemTypeCode;
        ElementId = elementId;
        ElementIsActive = elementIsActive;
    }
}
