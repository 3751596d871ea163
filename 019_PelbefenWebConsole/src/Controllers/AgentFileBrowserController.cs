/*
 * Passes the agent file browser dialog's requests to read, create, rename, delete, upload and
 * download files through to the API client's AgentFileBrowser, for the agent given. Each action
 * forwards its arguments unchanged. On success it returns the result content as JSON, an empty 200
 * or a file. Otherwise it returns 400 with the metadata's formatted messages, or a fixed text when
 * there is no metadata.
 */
using AutoMapper;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Services;
using System;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// The file browser dialog's operations on one agent's files (the addresses its view names).
    /// </summary>
    public class AgentFileBrowserController : BaseHorizonController
    {
        /// <summary>
        /// The dependencies go to the base controller, which provides the apiContext used by every
        /// action.
        /// </summary>
        public AgentFileBrowserController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper)
            : base(apiContext, notifficationService, mapper) { }

        [HttpPost]
        public virtual async Task<ActionResult> Read(Guid agentId, string target)
        {
            var result = await apiContext.AgentFileBrowser.Read(agentId, target);
            if (result.IsSuccess)
            {
                return Json(result.Content);
            }
            return BadRequest(result.Metadata?.GetMessagesFormatted() ?? "Remote file operation failed");
        }

        [HttpPost]
        public virtual async Task<ActionResult> Create(Guid agentId, string target, string name)
        {
            var result = await apiContext.AgentFileBrowser.Create(agentId, target, name);
            if (result.IsSuccess)
            {
                return Json(result.Content);
            }
            return BadRequest(result.Metadata?.GetMessagesFormatted() ?? "Remote file operation failed");
        }

        [HttpPost]
        public virtual async Task<ActionResult> Update(Guid agentId, string path, string name)
        {
            var result = await apiContext.AgentFileBrowser.Update(agentId, path, name);
            if (result.IsSuccess)
            {
                return Json(result.Content);
            }
            return BadRequest(result.Metadata?.GetMessagesFormatted() ?? "Remote file operation failed");
        }

        [HttpPost]
        public virtual async Task<ActionResult> Destroy(Guid agentId, string path)
        {
            var result = await apiContext.AgentFileBrowser.Destroy(agentId, path);
            if (result.IsSuccess)
            {
                return Ok();
            }
            return BadRequest(result.Metadata?.GetMessagesFormatted() ?? "Remote file operation failed");
        }

        [HttpPost]
        public virtual async Task<ActionResult> Upload(Guid agentId, string target, IFormFile file)
        {
            var result = await apiContext.AgentFileBrowser.Upload(agentId, target, file);
            if (result.IsSuccess)
            {
                return Ok();
            }
            return BadRequest(result.Metadata?.GetMessagesFormatted() ?? "Remote file operation failed");
        }

        [HttpGet]
        public virtual async Task<ActionResult> Download(Guid agentId, string path)
        {
            var result = await apiContext.AgentFileBrowser.Download(agentId, path);
            if (result.IsSuccess)
            {
                return await DownloadFile(result.GetFile());
            }
            return BadRequest(result.Metadata?.GetMessagesFormatted() ?? "Remote file operation failed");
        }
    }
}
