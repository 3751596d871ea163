/*
 * Serves the document management landing page. The class-level attribute requires the document
 * management module permission for every action. Index renders a dashboard toolbar model for the
 * optional dashboard id within the DocumentManagement module.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.Dashboards;

namespace Pelbefen.Web.Console.Controllers;

[AuthorizePolice(ModulePermission.DocumentManagement)]
public class ManageDocumentsController : Controller
{
    private readonly IStringLocalizer<ManageDocumentsController> _localizer;

    public ManageDocumentsController(IStringLocalizer<ManageDocumentsController> localizer)
    {
        _localizer = localizer;
    }

    public IActionResult Index(Guid? dashboardId)
    {
        var model = new DashboardToolbarVM(dashboardId, MHModule.DocumentManagement);
        return View(model);
    }
}
