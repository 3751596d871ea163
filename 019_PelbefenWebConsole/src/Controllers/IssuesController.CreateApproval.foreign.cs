using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.IssueChecklist;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.IssueHistory;
using Pelbefen.Web.Console.Models.HelpDesk.IssueHttpRequestHistory;
using Pelbefen.Web.Console.Models.HelpDesk.IssuePreview;
using Pelbefen.Web.Console.Models.HelpDesk.IssueType;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Pelbefen.Web.Console.Models.HelpDesk.Workflow;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class IssuesController : FileUploadController
    {
        // Asks for approvals of an issue (the details page's "add approval"): the form opens with the
        // default ad-hoc acceptance and rejection forms and posts to CreateIssueApproval.
        [AuthorizePolice((int)PermissionCode.PossibilityToAddIssueWorkflowStageAction)]
        public async Task<IActionResult> CreateApproval(Guid issueId)
        {
            var model = new IssueApprovalVM(issueId);

            // Configuration values are read as strings; a missing or non-Guid value leaves the
            // matching form unselected rather than failing the action.
            var defaultApprovalAcceptanceFormIdValue = await apiContext.Configuration.GetConfigurationValue("DefaultSelectedAdHocApprovalAcceptanceFormId");
            var defaultApprovalRejectionFormIdValue =
                await apiContext.Configuration.GetConfigurationValue(
                    "DefaultSelectedAdHocApprovalRejectionFormId");

            // Guid.TryParse returns false for null or malformed input, so the cast keeps the
            // nullable form id null in that case.
            model.AcceptanceFormId = Guid.TryParse(defaultApprovalAcceptanceFormIdValue, out var acceptanceFormId) ? (Guid?)acceptanceFormId : null;
            model.RejectionFormId = Guid.TryParse(defaultApprovalRejectionFormIdValue, out var rejectionFormId) ? (Guid?)rejectionFormId : null;

            return PartialView(model);
        }

        [HttpPost]
        [AuthorizePolice((int)PermissionCode.PossibilityToAddIssueWorkflowStageAction)]
        public async Task<IActionResult> CreateApproval(IssueApprovalVM model) 
        {
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedPartial("CreateApproval", model);
            }

            try
            {
                var res = await apiContext.Issues.CreateIssueApproval(model.GetCreateIssueApprovalCommand());
                // A status other than Created only fails the request if ApplyModelErrors actually
                // adds model errors; otherwise the action still reports success.
                if (res.StatusCode != HttpStatusCode.Created)
                {
                    ApplyModelErrors(res);
                    if (!ModelState.IsValid)
                    {
                        return await JsonNotSucceedPartial("CreateApproval", model);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exception text goes to the model-level error so the re-rendered partial shows it
                // next to the form.
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedPartial("CreateApproval", model);
            }

            return JsonSucced();
        }
    }
}
