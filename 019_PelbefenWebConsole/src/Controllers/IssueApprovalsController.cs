/*
 * Serves the issue-approval screens: a grid page with its Kendo data source, and JSON lookups that
 * map approvals to their acceptance or rejection form ids. The per-issue lookups fetch the current
 * person's approvals, then query a form id for each one in turn, and return both the distinct form
 * ids and every approval id.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.HelpDesk.IssueApproval;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.ApiClient;

namespace Pelbefen.Web.Console.Controllers
{
    public class IssueApprovalsController : BaseHorizonController
    {
        private readonly IStringLocalizer<SharedResource> sharedLocalizer;

        public IssueApprovalsController(Web.ApiClient.ApiContext apiContext, NotificationService notifficationService, IMapper mapper, IStringLocalizer<SharedResource> sharedLocalizer) : base(apiContext, notifficationService, mapper)
        {
            this.sharedLocalizer = sharedLocalizer;
        }

        /// <summary>
        /// Both grid endpoints require the same permission, so anyone who can open the page can
        /// also load its rows.
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibilityToRemoveIssueApproval)]
        public async Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            // An optional saved view definition id is passed to the base grid builder.
            return await GridResult<IssueApprovalGridVM>(new IssueApprovalGridVM(sharedLocalizer), viewDefinitionId: viewDefinitionId);
        }


        [AuthorizePolice(PermissionCode.PossibilityToRemoveIssueApproval)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            // The incoming HTTP request is passed as is to AllApprovals.
            Web.ApiClient.Client.ApiResponse<List<Web.DTO.HelpDesk.Workflow.IssueApprovalGridInlineDto>> response = await apiContext.WorkflowClient.AllApprovals(Request);
            // Each returned DTO is wrapped in an IssueApprovalGridInlineVM for the Kendo grid.
            DataSourceResult result = response.ToDataSourceResult(x => new IssueApprovalGridInlineVM(x));
            return Json(result);
        }


        [MarkedAsSecured("Too specific")]
        public async Task<JsonResult> GetIssueApprovalAcceptanceFormId(Guid approvalId)
        {
            // When the API returns no form, the JSON holds issueId: null.
            Guid? issueId = await apiContext.WorkflowClient.GetIssueApprovalAcceptanceFormId(approvalId);

            return Json(new { issueId });
        }

        [MarkedAsSecured("Too specific")]
        public async Task<JsonResult> GetIssueApprovalRejectionFormId(Guid approvalId)
        {
            Guid? issueId = await apiContext.WorkflowClient.GetIssueApprovalRejectionFormId(approvalId);

            return Json(new { issueId });
        }

        [MarkedAsSecured("Too specific")]
        public async Task<JsonResult> GetIssueApprovalAcceptanceFormIdsForIssue(Guid issueId)
        {
            // Only the approvals returned for this issue, the current person and the true flag are
            // considered.
            IEnumerable<Guid> approvals = (await apiContext.WorkflowClient.AllApprovals(issueId, User.GetPersonId(), true)).Content.Select(x => x.Id);

            // The set removes duplicates: three approvals pointing to forms A, A and none give
            // formIds [A].
            HashSet<Guid> formIds = [];

            foreach (Guid approvalId in approvals)
            {
                // Each form id needs its own awaited API call, so the number of calls grows with
                // the number of approvals.
                Guid? requestId = await apiContext.WorkflowClient.GetIssueApprovalAcceptanceFormId(approvalId);

                if (requestId != null)
                {
                    formIds.Add(requestId.Value);
                }
            }

            // formApprovals lists every approval id, including those that had no form id.
            return Json(new { formIds, formApprovals = approvals });
        }


        [MarkedAsSecured("Too specific")]
        public async Task<JsonResult> GetIssueApprovalRejectionFormIdsForIssue(Guid issueId)
        {
            IEnumerable<Guid> approvals = (await apiContext.WorkflowClient.AllApprovals(issueId, User.GetPersonId(), true)).Content.Select(x => x.Id);

            HashSet<Guid> formIds = [];

            foreach (Guid approvalId in approvals)
            {
                Guid? requestId = await apiContext.WorkflowClient.GetIssueApprovalRejectionFormId(approvalId);

                if (requestId != null)
                {
                    formIds.Add(requestId.Value);
                }
            }

            return Json(new { formIds, formApprovals = approvals });
        }
    }
}
