using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.API.Helpers;
using Pelbefen.Web.API.Hubs;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

namespace Pelbefen.Web.API.Controllers.AgentsInventory
{
    /// <summary>
    /// Browses a connected agent's files through its hub (the routes the console's
    /// AgentFileBrowserClient calls); an upload's bytes and a download's pass through the transfer
    /// store, and an agent that is not connected answers a server error.
    /// </summary>
    [Route("api/AgentsInventory/[controller]")]
    [Authorize]
    [ApiController]
    public class AgentFileBrowserController : BaseController
    {
        private readonly IAgentHubService agentHubService;
        private readonly RemoteFileTransferStore transferStore;

        public AgentFileBrowserController(DAOContext context, IMediator mediator, IAgentHubService agentHubService, RemoteFileTransferStore transferStore)
            : base(context, mediator)
        {
            this.agentHubService = agentHubService;
            this.transferStore = transferStore;
        }

        [HttpPost("Read")]
        public async Task<IActionResult> Read([FromQuery] Guid agentId, [FromBody] RemoteFileManagerReadRequestDto request)
        {
            if (!IsConnected(agentId)) return NotConnected();
            request.RequestAuthor = await this.GetRequestAuthor();
            var response = await this.agentHubService.ReadFiles(agentId, request);
            return GetResult(new CommandResult(response.CommandStatus) { Data = response.Data });
        }

        [HttpPost("Create")]
        public async Task<IActionResult> Create([FromQuery] Guid agentId, [FromBody] RemoteFileManagerCreateDirectoryRequestDto request)
        {
            if (!IsConnected(agentId)) return NotConnected();
            request.RequestAuthor = await this.GetRequestAuthor();
            var response = await this.agentHubService.CreateDirectory(agentId, request);
            return GetResult(new CommandResult(response.CommandStatus) { Data = response.Data is null ? null : new List<RemoteFileManagerEntryDto>() { response.Data } });
        }

        [HttpPost("Update")]
        public async Task<IActionResult> Update([FromQuery] Guid agentId, [FromBody] RemoteFileManagerRenameRequestDto request)
        {
            if (!IsConnected(agentId)) return NotConnected();
            request.RequestAuthor = await this.GetRequestAuthor();
            var response = await this.agentHubService.RenameFileSystemEntry(agentId, request);
            return GetResult(new CommandResult(response.CommandStatus) { Data = response.Data is null ? null : new List<RemoteFileManagerEntryDto>() { response.Data } });
        }

        [HttpPost("Destroy")]
        public async Task<IActionResult> Destroy([FromQuery] Guid agentId, [FromBody] RemoteFileManagerDeleteRequestDto request)
        {
            if (!IsConnected(agentId)) return NotConnected();
            request.RequestAuthor = await this.GetRequestAuthor();
            var response = await this.agentHubService.DeleteFileSystemEntry(agentId, request);
            return GetResult(new CommandResult(response.CommandStatus));
        }

        /// <summary>
        /// The file's chunks go to the agent through StreamUploadFile, as an MSI package's do; a
        /// transfer the agent leaves unread is ended once it answers.
        /// </summary>
        [HttpPost("Upload")]
        [DisableRequestSizeLimit]
        [RequestFormLimits(ValueLengthLimit = 16 * 1024, MultipartBodyLengthLimit = 2350000000L)]
        public async Task<IActionResult> Upload([FromQuery] Guid agentId, [FromForm] string target)
        {
            if (!IsConnected(agentId)) return NotConnected();
            var file = this.Request.Form.Files.FirstOrDefault();
            var transferId = Guid.NewGuid();
            var writer = this.transferStore.Create(transferId);
            var responseTask = this.agentHubService.UploadFile(agentId, new RemoteFileManagerUploadRequestDto()
            {
                TransferId = transferId,
                Target = target,
                FileName = System.IO.Path.GetFileName(file.FileName),
                RequestAuthor = await this.GetRequestAuthor(),
            });
            var writerTask = AgentMsiInstallationController.WriteFileChunks(file, writer, this.HttpContext.RequestAborted);
            var response = await responseTask;
            this.transferStore.Complete(transferId);
            try
            {
                await writerTask;
            }
            catch
            {
            }
            return GetResult(new CommandResult(response.CommandStatus));
        }

        /// <summary>
        /// The agent hands the file's chunks in through the hub's StreamDownloadFile and ends the
        /// transfer there. The read starts before the agent is asked, so a transfer that the agent
        /// ends before this answer is written keeps its chunks.
        /// </summary>
        [HttpGet("Download")]
        public async Task<IActionResult> Download([FromQuery] Guid agentId, [FromQuery] string path)
        {
            if (!IsConnected(agentId)) return NotConnected();
            var transferId = Guid.NewGuid();
            this.transferStore.CreateDownload(transferId);
            var stream = new RemoteFileTransferReadStream(this.transferStore.Read(transferId, this.HttpContext.RequestAborted), this.HttpContext.RequestAborted);
            var started = stream.ReadAsync(Memory<byte>.Empty);
            var response = await this.agentHubService.StartDownloadFile(agentId, new RemoteFileManagerDownloadRequestDto()
            {
                TransferId = transferId,
                Path = path,
                RequestAuthor = await this.GetRequestAuthor(),
            });
            if (response.CommandStatus != ResultStatus.OK)
            {
                this.transferStore.Complete(transferId);
                return GetResult(new CommandResult(response.CommandStatus));
            }
            await started;
            return this.File(stream, "application/octet-stream", path[(path.LastIndexOfAny(new[] { '\\', '/' }) + 1)..]);
        }

        /// <summary>
        /// As for a command line, an agent that is not connected answers a server error status; its
        /// message lets the client read the answer of a list route too.
        /// </summary>
        private bool IsConnected(Guid agentId) => this.agentHubService.GetConnectedAgentIds(new List<Guid> { agentId }).Count > 0;

        private IActionResult NotConnected() => GetResult(new CommandResult(ResultStatus.InternalServerError, "Agent is not connected"));

        private async Task<string> GetRequestAuthor()
        {
            var user = (await this._context.PersonDAORepository.GetAsync(this.User.GetId())).Data.FirstOrDefault();
            return user?.FullName ?? this.User.Identity?.Name ?? "Operator";
        }
    }
}
