using Microsoft.AspNetCore.Mvc;
using Pelbefen.Utilities.Others;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.HelpDesk;
using Pelbefen.Web.Console.Models.HelpDesk.IssueComment;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueComment;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Queries;
using System.Security.Claims;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class IssuesController : FileUploadController
    {
        [HttpPost]
        [AutoValidateAntiforgeryToken]
        public async Task<IActionResult> RejectApproval(Guid approvalId)
        {
            // Rejects the single approval whose id is given, not the whole issue.
            var command = new RejectIssueCommand()
            {
                Id = approvalId
            };

            var result = await apiContext.Issues.Reject(command);
            if (result.IsSuccess)
                return JsonSucced();

            // Only Error-level messages are kept. They are joined with <br/>, and CRLF inside a
            // message also becomes <br/> so the console can show it as HTML. Missing metadata or
            // messages give an empty string.
            return Json(new
            {
                success = false,
                errorMessage = string.Join("<br/>", result.Metadata?.Messages?.Where(x => x.MessageLevel == ResultMessageLevel.Error).Select(x => x.Message).ToList() ?? []).Replace("\r\n", "<br/>")
            });
        }

        // Reject: the copy that builds stands in IssuesController.StatusActionsAndApprovals.cs

        // Resume: the copy that builds (with its permission check) stands in IssuesController.StatusActionsAndApprovals.cs

        // Restore: the copy that builds (with its permission check) stands in IssuesController.StatusActionsAndApprovals.cs
    }
}
