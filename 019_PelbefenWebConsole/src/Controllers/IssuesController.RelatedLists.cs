/*
 * Serves the lists of items linked to one issue (issues, persons, assets, configuration items,
 * products, solutions, organizations, documents, cost centres and contacts) for the issue screens.
 * Each action asks the controller's apiContext for the related records, turns the DTOs into view
 * models (through mapper or through view-model constructors), and returns them either as Kendo
 * DataSourceResult JSON for grids or as a partial view of person mini blocks. The Kendo request's
 * paging, sorting and filtering are applied in memory, after the whole related list has been
 * fetched. Assignee and observer lists look up their relation context by system code first, then
 * fetch persons under that context id.
 */
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;
using Pelbefen.Web.Console.Models.Core.Contact;
using Pelbefen.Web.Console.Models.Core.CostCenter;
using Pelbefen.Web.Console.Models.Core.Document;
using Pelbefen.Web.Console.Models.Core.Organization;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.IssueRelationContext;
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Core.Tag;
using AutoMapper;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.IssueRelationContext;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.Core.Contact;
using Pelbefen.Web.DTO.Core.CostCenter;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.Document;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.Console.Models.Product;
using System.Linq.Expressions;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBasePost;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;
using Pelbefen.Web.Console.Services;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class IssuesController : FileUploadController
    {
        /// <summary>
        /// Returns related issues, optionally narrowed by context and issue type, as IssueVM grid
        /// rows. The ascending CreatedDate sort runs before ToDataSourceResult, so it is the order
        /// the grid gets when the request carries no sort of its own.
        /// </summary>
        [AuthorizePolice(PermissionCode.AccessToPreviewIssueRelatedIssueList)]
        public async Task<JsonResult> AllRelatedIssues([DataSourceRequest] DataSourceRequest request, Guid issueId, Guid? contextId, Guid? issueTypeSystemCode)
        {
            var resultDTO = await apiContext.Issues.GetAllRelatedToIssue(issueId, contextId, issueTypeSystemCode);
            var result = mapper.Map<List<IssueVM>>(resultDTO);
            result = result.OrderBy(c => c.CreatedDate).ToList();
            return Json(result.ToDataSourceResult(request));  
        }

        /// <summary>
        /// Unlike AllRelatedIssues, the issues client is set up with WithAttributeValues() before
        /// the call, an issue category filter is passed through, rows map to IssueGridInlineVM, and
        /// no local sort is applied, so rows keep the order the API returns unless the grid request
        /// sorts them.
        /// </summary>
        [AuthorizePolice(PermissionCode.AccessToPreviewIssueRelatedIssueList)]
        public async Task<JsonResult> AllRelatedIssuesForGrid([DataSourceRequest] DataSourceRequest request, Guid issueId, Guid? contextId, Guid? issueTypeSystemCode, Guid? issueCategorySystemCode)
        {
            var issueDtos = (await apiContext.Issues.WithAttributeValues().GetAllRelatedIssuesForGrid(issueId, contextId, issueTypeSystemCode, issueCategorySystemCode));
            var issueVms = mapper.Map<List<IssueGridInlineVM>>(issueDtos);
            return Json(issueVms.ToDataSourceResult(request));
        }

        /// <summary>
        /// Same shape as AllRelatedIssues, but it calls the parent-issue endpoint. It also sorts by
        /// CreatedDate ascending before Kendo processing.
        /// </summary>
        [AuthorizePolice(PermissionCode.AccessToPreviewIssueRelatedIssueList)]
        public async Task<JsonResult> AllRelatedParentIssues([DataSourceRequest] DataSourceRequest request,Guid issueId, Guid? contextId, Guid? issueTypeSystemCode)
        {
            var resultDTO = await apiContext.Issues.GetAllRelatedParentToIssue(issueId, contextId, issueTypeSystemCode);
            var result = mapper.Map<List<IssueVM>>(resultDTO);
            result = result.OrderBy(c => c.CreatedDate).ToList();
            return Json(result.ToDataSourceResult(request));
        }

        /// <summary>
        /// contextId is passed through as given, so a null context reaches the persons client
        /// unchanged.
        /// </summary>
        [MarkedAsSecured]
        public async Task<JsonResult> AllRelatedPersons([DataSourceRequest] DataSourceRequest request, Guid issueId, Guid? contextId)
        {
            var resultDTO = await apiContext.Persons.GetAllRelatedToIssue(issueId, contextId);

            var result = mapper.Map<List<PersonVM>>(resultDTO);
            return Json(result.ToDataSourceResult(request));
        }

        [MarkedAsSecured]
        public async Task<JsonResult> AllRelatedAssigness([DataSourceRequest] DataSourceRequest request, Guid issueId)
        {
            // The assignee relation context has to be resolved before the person query, because
            // the query takes the context's Id rather than its system code.
            var relationContext = await apiContext.IssueRelationContexts.GetBySystemCodeAsync(IssuePersonRelationContextCode.Assignee);
            var resultDTO = await apiContext.Persons.GetAllRelatedToIssue(issueId, relationContext.Id);

            var result = mapper.Map<List<PersonVM>>(resultDTO);
            return Json(result.ToDataSourceResult(request));
        }

        [MarkedAsSecured]
        public async Task<JsonResult> AllRelatedAssignessWithAbsentPerson([DataSourceRequest] DataSourceRequest request, Guid issueId)
        {
            Guid assigneeRelationContextId = await apiContext.IssueRelationContexts.GetIssueRelationContextIdByCode(IssuePersonRelationContextCode.Assignee);
            // The current HTTP request is handed to the client call, and only the response's
            // Content is mapped. These are the same assignee-with-absence records that
            // AssigneePersonMiniBlocks renders as HTML.
            var resultDTO = await apiContext.Issues.GetAllRelatedToIssueWithAbsentPerson(this.Request, issueId);
            var result = mapper.Map<List<AssigneePersonWithAbsentPersonVM>>(resultDTO.Content);
            return Json(result.ToDataSourceResult(request));
        }

        /// <summary>
        /// Renders assignees, with their absence data, as a partial view instead of JSON. isActive
        /// and showIssueAssigneePersonsJobTitle are copied into the block view model unchanged for
        /// the view to use.
        /// </summary>
        [MarkedAsSecured]
        public async Task<IActionResult> AssigneePersonMiniBlocks(Guid issueId, bool isActive, bool showIssueAssigneePersonsJobTitle)
        {
            var assignessRsp = await apiContext.Issues.GetAllRelatedToIssueWithAbsentPerson(this.Request, issueId);
            var assigness = mapper.Map<List<AssigneePersonWithAbsentPersonVM>>(assignessRsp.Content);
            var vm = new AssigneePersonWithAbsentPersonBlockVM
            {
                IsActive = isActive,
                ShowJobTitle = showIssueAssigneePersonsJobTitle,
                Assignee = assigness
            };
            return PartialView("~/Views/Partial/Issues/AssigneePersonMiniBlocksListView.cshtml", vm);
        }

        [MarkedAsSecured]
        public async Task<IActionResult> ObserverPersonMiniBlocks(Guid issueId, bool isActive)
        {
            // Observers use the same two-step lookup as AllRelatedAssigness: resolve the Observer
            // context by system code, then fetch the persons related to the issue under that
            // context's Id.
            var relationContext = await apiContext.IssueRelationContexts.GetBySystemCodeAsync(IssuePersonRelationContextCode.Observer);
            var resultDTO = await apiContext.Persons.GetAllRelatedToIssue(issueId, relationContext.Id);
            var observersList = mapper.Map<List<PersonVM>>(resultDTO);
            var vm = new ObserverPersontPersonBlockVM
            {
                IsActive = isActive,
                Observers = observersList
            };
            return PartialView("~/Views/Partial/Issues/ObserverMiniBlocksListView.cshtml", vm);
        }

        /// <summary>
        /// Mirrors AssigneePersonMiniBlocks, but its data comes from the Jira assignee endpoint and
        /// it renders a separate Jira partial view. The records still map to
        /// AssigneePersonWithAbsentPersonVM.
        /// </summary>
        [MarkedAsSecured]
        public async Task<IActionResult> JiraAssigneePersonMiniBlocks(Guid issueId, bool isActive, bool showIssueAssigneePersonsJobTitle)
        {      
            var assignessRsp = await apiContext.Issues.GetAllRelatedJiraAssigness(this.Request, issueId);
            var assigness = mapper.Map<List<AssigneePersonWithAbsentPersonVM>>(assignessRsp.Content);
            var vm = new AssigneePersonWithAbsentPersonBlockVM
            {
                IsActive = isActive,
                ShowJobTitle = showIssueAssigneePersonsJobTitle,
                Assignee = assigness
            };
            return PartialView("~/Views/Partial/Issues/JiraAssigneePersonMiniBlocksListView.cshtml", vm);
        }

        /// <summary>
        /// JSON grid form of the same Jira assignee data that JiraAssigneePersonMiniBlocks renders.
        /// </summary>
        [MarkedAsSecured] 
        public async Task<JsonResult> AllRelatedJiraAssigness([DataSourceRequest] DataSourceRequest request, Guid issueId)
        {
            var assignessRsp = await apiContext.Issues.GetAllRelatedJiraAssigness(this.Request, issueId);
            var assigness = mapper.Map<List<AssigneePersonWithAbsentPersonVM>>(assignessRsp.Content);
            return Json(assigness.ToDataSourceResult(request));
        }

        /// <summary>
        /// Returns the same observer list as ObserverPersonMiniBlocks, as grid JSON instead of a
        /// partial view.
        /// </summary>
        [MarkedAsSecured]
        public async Task<JsonResult> AllRelatedObservers([DataSourceRequest] DataSourceRequest request, Guid issueId)
        {
            var relationContext = await apiContext.IssueRelationContexts.GetBySystemCodeAsync(IssuePersonRelationContextCode.Observer);
            var resultDTO = await apiContext.Persons.GetAllRelatedToIssue(issueId, relationContext.Id);

            var result = mapper.Map<List<PersonVM>>(resultDTO);
            return Json(result.ToDataSourceResult(request));
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewIssueRelatedConfigurationItemList)]
        public async Task<JsonResult> AllRelatedConfigurationItems([DataSourceRequest] DataSourceRequest request, Guid issueId)
        {
            // The client is set up with WithConfigurationItemType() and receives the current HTTP
            // request. The result is projected with a selector that builds a
            // ConfigurationItemListVM from each item, instead of going through mapper.
            var configurationItemDTOs = await apiContext.ConfigurationItems.WithConfigurationItemType().GetAllRelatedToIssue(this.Request, issueId);
            var result = configurationItemDTOs.ToDataSourceResult(x => new ConfigurationItemListVM(x));

            return Json(result);
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewIssueRelatedAssetList)]
        public async Task<JsonResult> AllRelatedAssets([DataSourceRequest] DataSourceRequest request, Guid issueId,Guid? contextId)
        {
            // Only contextId is supplied. The third filter argument of the assets client is passed
            // as null.
            var resultDTO = await apiContext.Assets.GetAllRelatedToIssue(issueId, contextId, null);

            var result = mapper.Map<List<AssetVM>>(resultDTO);
            return Json(result.ToDataSourceResult(request));
        }

        [MarkedAsSecured]
        public async Task<JsonResult> AllRelatedProducts([DataSourceRequest] DataSourceRequest request, Guid issueId)
        {
            // Products are not mapped with mapper. Each ProductVM is built from its DTO together
            // with the user's available languages, so the localization settings are loaded once,
            // before the list is built.
            var result = await apiContext.Products.GetAllRelatedToIssue(issueId);
            var localizationSettings = await this.translationService.GetLocalizationSettings();
            var resultVM = new List<ProductVM>();
            result.ForEach(x => resultVM.Add(new ProductVM(x, localizationSettings.UserAvalaibleLanguages)));

            return Json(resultVM.ToDataSourceResult(request));
        }

        [MarkedAsSecured]
        public async Task<JsonResult> AllRelatedSolutions([DataSourceRequest] DataSourceRequest request, Guid issueId)
        {
            var resultDTO = await apiContext.KnowledgeBasePostClient.GetAllRelatedToIssue(issueId);

            var result = mapper.Map<List<KnowledgeBasePostSummaryVM>>(resultDTO);
            return Json(result.ToDataSourceResult(request));
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewIssueRelatedOrganizationList)]
        public async Task<JsonResult> AllRelatedOrganizations([DataSourceRequest] DataSourceRequest request, Guid issueId,Guid? contextId)
        {
            // When no contextId is given, OrganizationRelationContextCode.Organization is used
            // instead. Unlike the other context-aware actions, the organizations client therefore
            // never receives a null context. For example, a request without contextId lists the
            // organizations linked under the Organization context.
            var resultDTO = await apiContext.Organizations.GetAllRelatedToIssue(issueId, contextId ?? OrganizationRelationContextCode.Organization);

            var result = mapper.Map<List<OrganizationVM>>(resultDTO);
            return Json(result.ToDataSourceResult(request));
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewIssueWorkLogList)]
        public async Task<JsonResult> AllRelatedDocuments([DataSourceRequest] DataSourceRequest request, Guid issueId,Guid? contextId)
        {
            var resultDTO = await apiContext.Documents.GetAllRelatedToIssue(issueId, contextId);

            var result = mapper.Map<List<DocumentVM>>(resultDTO);
            // Documents are ordered oldest first by DateOfWriting.
            // AllRelatedDocumentMiniBlockDataList uses the opposite order.
            result = result.OrderBy(x => x.DateOfWriting).ToList();
            // File attachments are loaded one document at a time with sequential awaits, so a list
            // of N documents costs N extra FileResources calls on top of the document query.
            foreach (var doc in result)
            {
                doc.FileAttachments = mapper.Map<List<Models.Others.FileResourceVM>>(await this.apiContext.FileResources.GetAllAsync(doc.Id));
                // EncodedName holds the URL-encoded file name, alongside the raw Name. For
                // example, "a b.pdf" becomes "a+b.pdf", because HttpUtility.UrlEncode turns spaces
                // into plus signs.
                doc.FileAttachments.ForEach(x => x.EncodedName = System.Web.HttpUtility.UrlEncode(x.Name));
            }
            return Json(result.ToDataSourceResult(request));
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewIssueWorkLogList)]
        public async Task<JsonResult> AllRelatedDocumentMiniBlockDataList([DataSourceRequest] DataSourceRequest request, Guid issueId)
        {
            // Uses a dedicated mini-block endpoint, and file attachments are not loaded here. The
            // DTOs are sorted newest first by DateOfWriting before each one is wrapped in a
            // DocumentMiniBlockVM.
            var resultDTO = await apiContext.Documents.GetDocumentMiniBlockDataListForIssue(issueId);      
            resultDTO = resultDTO.OrderByDescending(x => x.DateOfWriting).ToList();
            var resultList = resultDTO.Select(x => new DocumentMiniBlockVM(x)).ToList();

            return Json(resultList.ToDataSourceResult(request));
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewIssueRelatedIssueList)]
        public async Task<JsonResult> AllRelatedCCs([DataSourceRequest] DataSourceRequest request, Guid issueId, Guid? contextId)
        {
            // Cost centres linked under the optional contextId are mapped straight to CostCenterVM
            // rows, with no local sort. This action is guarded by the same permission code as the
            // related-issue lists.
            var resultDTO = await apiContext.CostCenters.GetAllRelatedToIssue(issueId, contextId);

            var result = mapper.Map<List<CostCenterVM>>(resultDTO);
            return Json(result.ToDataSourceResult(request));
        }

        [MarkedAsSecured]
        public async Task<JsonResult> AllRelatedContacts([DataSourceRequest] DataSourceRequest request, Guid issueId, Guid? contextId)
        {
            // Contacts follow the same fetch, map and Kendo pattern, and pass contextId through
            // unchanged, null included.
            var resultDTO = await apiContext.Contacts.GetAllRelatedToIssue(issueId, contextId);

            var result = mapper.Map<List<ContactVM>>(resultDTO);
            return Json(result.ToDataSourceResult(request));
        }

    }
}
