/*
 * Runs a command on a remote agent through the API client. The working directory (which may be
 * null) and the timeout in seconds pass through unchanged. The remote result comes back as JSON,
 * or as a 400 with the server's formatted messages.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;
using System;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    public class AgentCommandLineController : BaseHorizonController
    {
        public AgentCommandLineController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper)
            : base(apiContext, notifficationService, mapper) { }

        [HttpPost]
        public virtual async Task<ActionResult> Execute(Guid agentId, string command, string? workingDirectory, int timeoutSeconds)
        {
            var result = await apiContext.AgentCommandLine.Execute(agentId, command, workingDirectory, timeoutSeconds);
            if (result.IsSuccess)
            {
                // Unlike the chat relay, the success path returns the command's result content as
                // the response body.
                return Json(result.Content);
            }
            // A failed result without metadata still yields a 400 with a fixed message, through
            // the null-coalescing fallback.
            return BadRequest(result.Metadata?.GetMessagesFormatted() ?? "Remote command failed");
        }
    }
}
