/*
 * Handles document picking and history views. Select and SelectDocuments send the chosen ids back
 * as JSON. The history actions fetch entries from the API, translate them and order them newest
 * first. AddManyOperats sends a denominator range to the documents API. When a POST fails, the
 * same partial is rendered again through JsonNotSucceedPartial so the dialog can show the
 * ModelState errors.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.CMDB.UIViewDataFilters;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.Document;
using Pelbefen.Web.Console.Models.Core.DocumentHistory;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Models.HelpDesk.IssueHistory;
using Pelbefen.Web.Console.Models.Others;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.Document;
using Pelbefen.Web.DTO.Core.DocumentFormDefinition;
using Pelbefen.Web.DTO.Core.DocumentHistory;
using Pelbefen.Web.DTO.Core.DocumentHistory.Queries;
using Pelbefen.Web.DTO.Core.DocumentType;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.FormDefinition;
using Pelbefen.Web.DTO.Core.OrganizationPerson;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Settings.UIViewDefinition;
using Pelbefen.Web.ApiClient;

namespace Pelbefen.Web.Console.Controllers;

public partial class DocumentsController : FileUploadController
{
    #region Select

    [HttpPost]
    [MarkedAsSecured("Secured by data access levels")]
    public async Task<IActionResult> Select(SelectItemsFormVM model)
    {
        // When the input is invalid, the selection grid is rebuilt with the chosen view
        // definition, or an empty one, so the partial can be shown again; valid input returns
        // SelectedItems unchanged under newIts.
        if (!ModelState.IsValid)
        {
            var grid = new DocumentSelectGridVM("SelectionGrid", false, false);
            await grid.Initialize(apiContext, reportId: null, User, translationService: translationService);
            grid.SelectedViewDefinition = await GetViewDefinition(model.ViewDefinitionId) ?? new();
            model.Grid = grid;
            return await JsonNotSucceedPartial("Select", model);
        }
        return Json(new
        {
            success = true,
            newIts = model.SelectedItems
        });
    }

    #endregion

    #region History

    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium, proposedPermission: PermissionCode.AccessToPreviewIssueHistory)]
    public async Task<JsonResult> GetDocumentHistory(
    [DataSourceRequest] DataSourceRequest request,
    Guid documentId)
    {
        // Loads every entry for the document with no grid paging; each item is translated in turn
        // before the list is sorted by Date descending.
        var dtos = await apiContext.DocumentHistory.GetAllForDocumentInline(documentId);

        // Map and translate each history item
        var historyVM = dtos
            .Select(x => new DocumentHistoryInlineVM(x))
            .ToList();

        foreach (var history in historyVM)
        {
            await history.Translate(translationService);
        }

        return Json(historyVM.OrderByDescending(x => x.Date).ToList());
    }

    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium, proposedPermission: PermissionCode.AccessToPreviewIssueHistory)]
    public async Task<JsonResult> GetDocumentHistoryForGrid(
    [DataSourceRequest] DataSourceRequest request,
    Guid documentId)
    {
        // Here the current Request goes to the API along with the document id, and the result is
        // wrapped for a Kendo grid; each returned row is then translated in place.
        var result = (await apiContext.DocumentHistory.GetAllForDocumentInline(Request, documentId))
            .ToDataSourceResult(dto => new DocumentHistoryInlineVM(dto));

        foreach (DocumentHistoryInlineVM item in result.Data)
        {
            await item.Translate(translationService);
        }

        // The Date order applies only when the grid sent no sort. A null Sorts gives null ?? true
        // and an empty list gives !false, so both are true; one or more sorts leave the returned
        // order as it is.
        if (!request.Sorts?.Any() ?? true)
        {
            result.Data = (result.Data as List<DocumentHistoryInlineVM>)
                .OrderByDescending(x => x.Date);
        }

        return Json(result);
    }

    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium, proposedPermission: PermissionCode.AccessToPreviewIssueHistory)]
    public async Task<IActionResult> GetDocumentHistoryGridView(Guid id)
    {
        var grid = new DocumentHistoryGridVM(id, _localizer);

        // The grid VM is built from the document id and localizer, and InitializedGridReport runs
        // on it before the partial is rendered.
        await InitializedGridReport(grid);

        return PartialView("~/Views/Partial/Documents/DocumentHistoryGridView.cshtml", grid);
    }

    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium, proposedPermission: PermissionCode.AccessToPreviewIssueHistory)]
    public async Task<IActionResult> GetDocumentHistoryTimelineView(Guid id)
    {
        // The timeline partial receives only the document id as its model.
        return PartialView("~/Views/Partial/Documents/DocumentHistoryTimelineView.cshtml", id);
    }
    #endregion

    #region Default operations

    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
    public IActionResult AddManyOperats(Guid documentId)
    {
        return PartialView("AddManyOperats", new AddManyOperatsVM() { DocumentId = documentId });
    }

    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
    [HttpPost]
    public async Task<IActionResult> AddManyOperats(AddManyOperatsVM model)
    {
        if (!ModelState.IsValid)
            return await JsonNotSucceedPartial("AddManyOperats", model);

        try
        {
            // The returned status is not examined; only an exception turns into a form error.
            var status = await apiContext.Documents.AddManyOperats(model.DocumentId, model.DenominatorFrom, model.DenominatorTo);
        }
        catch (Exception ex)
        {
            ModelState.AddModelError("", ex.Message);
            return await JsonNotSucceedPartial("AddManyOperats", model);
        }

        return JsonSucced();
    }

    public IActionResult SelectDocuments()
    {
        return PartialView("SelectDocuments", new SelectDocumentsVM());
    }

    [HttpPost]
    public IActionResult SelectDocuments(SelectDocumentsVM model)
    {
        // Sends the posted ids back under newItds without further checks.
        return Json(new { success = true, newItds = model.DocumentIds });
    }



    #endregion
}
