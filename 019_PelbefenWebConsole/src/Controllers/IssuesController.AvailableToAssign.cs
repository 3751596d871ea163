/*
 * Supplies issue detail widgets and pick lists for linking other records to an issue. Most
 * pick-list actions share one pattern: fetch the full list of a record type, fetch the records
 * already related to the issue within the optional context, and remove those by id so only
 * unlinked items are offered. Work logs, checklist items and persons are instead fetched with the
 * current Request and extra related data, then shaped for Kendo grids or a partial view.
 */
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.IssueChecklist;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.DTO.Core.Person.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.HelpDesk.IssueWorkLog;
using Pelbefen.Web.Console.Models.Core.CostCenter;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.Document;
using Pelbefen.Web.DTO.Core.Contact;
using Pelbefen.Web.DTO.Core.CostCenter.Queries;
using Pelbefen.Web.DTO.Core.CostCenter;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.Core.Document.Queries;
using Pelbefen.Web.DTO.Core.Organization.Queries;
using Pelbefen.Web.DTO.Core.Contact.Queries;
using Pelbefen.Web.ApiClient.Client;

namespace Pelbefen.Web.Console.Controllers;

public partial class IssuesController : FileUploadController
{
    [MarkedAsSecured("This action is secured internally.")]
    public async Task<JsonResult> AllRelatedWorkLogs([DataSourceRequest] DataSourceRequest request, Guid issueId)
    {
        // Person, work log type and billing rate multiplier are requested with each log, so
        // IssueWorkLogVM is filled from one call.
        var results = await apiContext.IssueWorkLogs
            .WithPerson()
            .WithWorklogType()
            .WithOrganizationContractBillingRateUnitMultiplier()
            .GetAllAsync(Request, issueId);

        var listResult = (results).ToDataSourceResult<IssueWorkLogVM>();
        return Json(listResult);
    }

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> IssueChecklist(Guid issueId, bool isActive)
    {
        var tasks = await apiContext.IssueChecklistItemClient.WithCompletedBy().GetAllAsync(Request, issueId);
        var taskList = tasks.Content.Select(x =>
        {
            // CompletedBy is mapped only when the API returned a person; items without one keep it
            // null.
            return new IssueChecklistItemVM(x) { CompletedBy = x.CompletedBy != null ? mapper.Map<PersonVM>(x.CompletedBy) : null };
        }).ToList();
        // isActive is passed to the widget model unchanged.
        IssueChecklistWidgetVM model = new()
        {
            IsActive = isActive,
            Tasks = taskList
        };
        return PartialView("~/Views/Partial/Issues/IssueChecklistWidgetContentView.cshtml", model);
    }

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<List<IssueDto>> GetAllIssuesAvailableToAssign(Guid parentIssueId, Guid? contextId)
    {
        // Removes the parent issue itself, and also every issue that GetAllRelatedToIssue returns
        // for the Incident type code within the context.
        var result = await apiContext.Issues.GetAllAsync();
        var prevCreatedLinked = await apiContext.Issues.GetAllRelatedToIssue(parentIssueId, contextId, IssueTypeCode.Incident);
        result.RemoveAll(x => x.Id == parentIssueId);
        prevCreatedLinked.ForEach(x =>
        {
            result.RemoveAll(y => y.Id == x.Id);
        });

        return result;
    }

    [MarkedAsNotSecured("User can access persons from out of his data access level", SecurityRisk.Medium)]
    public async Task<JsonResult> GetAllPersonsAvailableToAssign(Guid issueId, Guid? userGroupId = null, Guid? contextId = null)
    {
        // Lists persons holding the IssueAssignablePerson permission, limited to a user group when
        // one is given, with absences for a period that starts and ends at the current time.
        var results = await apiContext.Persons
            .WithUserLogin()
            .GetAllWithAbsencesForList(Request, userGroupId, null, DateTime.Now, DateTime.Now, PermissionCode.IssueAssignablePerson);

        var listResult = (results).ToDataSourceResult<PersonWithAbsenceInlineVM>();
        return Json(listResult);
    }

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<List<AssetVM>> GetAllConfigurationItemsAvailableToAssign(Guid? parentCITypeId, Guid issueId, Guid? contextId)
    {
        // Without a parent CI type, an empty list is returned before any API call.
        if (!parentCITypeId.HasValue) return [];
        // Assets for the base CI type are loaded with attribute values and asset type; ToList
        // gives a list that the removals below can change.
        var list = await apiContext.Assets.WithAttributeValues().WithAssetType().GetAllForBaseCITypeRecursiveAsync(parentCITypeId.Value);
        var result = list.ToList();
        var prevCreatedLinked = await apiContext.Assets.GetAllRelatedToIssue(issueId, contextId, null);

        prevCreatedLinked.ForEach(x =>
        {
            result.RemoveAll(y => y.Id == x.Id);
        });


        // Mapping to AssetVM happens after the removals, so only unlinked assets are converted.
        return mapper.Map<List<AssetVM>>(result);
    }

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<List<OrganizationDto>> GetAllOrganizationsAvailableToAssign(Guid issueId, Guid? contextId)
    {
        var result = await apiContext.Organizations.GetAllAsync();
        var prevCreatedLinked = await apiContext.Organizations.GetAllRelatedToIssue(issueId, contextId);
        prevCreatedLinked.ForEach(x =>
        {
            result.RemoveAll(y => y.Id == x.Id);
        });

        return result;
    }

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<List<DocumentDto>> GetAllDocumentsAvailableToAssign(Guid issueId, Guid? contextId)
    {
        var result = await apiContext.Documents.GetAllAsync();
        var prevCreatedLinked = await apiContext.Documents.GetAllRelatedToIssue(issueId, contextId);
        prevCreatedLinked.ForEach(x =>
        {
            result.RemoveAll(y => y.Id == x.Id);
        });

        return result;
    }

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<List<CostCenterVM>> GetAllCCsAvailableToAssign(Guid issueId, Guid? contextId)
    {
        var result = await apiContext.CostCenters.GetAllAsync();
        var prevCreatedLinked = await apiContext.CostCenters.GetAllRelatedToIssue(issueId, contextId);
        prevCreatedLinked.ForEach(x =>
        {
            result.RemoveAll(y => y.Id == x.Id);
        });

        // Cost centers are mapped to CostCenterVM only after the linked ones are removed, while
        // the other pick lists are returned as DTOs.
        return mapper.Map<List<CostCenterVM>>(result);
    }

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<List<ContactDto>> GetAllContactsAvailableToAssign(Guid issueId, Guid? contextId)
    {
        var result = await apiContext.Contacts.GetAllAsync();
        var prevCreatedLinked = await apiContext.Contacts.GetAllRelatedToIssue(issueId, contextId);
        prevCreatedLinked.ForEach(x =>
        {
            result.RemoveAll(y => y.Id == x.Id);
        });

        return result;
    }
}
