/*
 * Takes an uploaded MSI and asks an agent, through the hub service, to install it. The file bytes
 * travel separately from that request. Install registers a fresh transfer id in the shared
 * transfer store and starts the hub call. It then pumps the form file into the store's writer as
 * 128 KB chunks, while the GET endpoint keyed by the same id streams those chunks back out. If the
 * agent's reply arrives first and is not OK, the upload is cancelled and that status is returned.
 * Otherwise the upload finishes first and the agent's reply becomes the response.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.API.Helpers;
using Pelbefen.Web.API.Hubs;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;
using MediatR;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.AgentsInventory
{
    using Path = System.IO.Path; // the global alias names Pelbefen.Shared.Path
    /// <summary>
    /// Every action requires an authenticated user, since Authorize sits on the class.
    /// </summary>
    [Route("api/AgentsInventory/[controller]")]
    [Authorize]
    [ApiController]
    public class AgentMsiInstallationController : BaseController
    {
        private readonly IAgentHubService agentHubService;
        /// <summary>
        /// Both Install and Package go through this store, so a transfer id created by Install is
        /// what Package reads.
        /// </summary>
        private readonly RemoteFileTransferStore transferStore;

        public AgentMsiInstallationController(DAOContext context, IMediator mediator, IAgentHubService agentHubService, RemoteFileTransferStore transferStore)
            : base(context, mediator)
        {
            this.agentHubService = agentHubService;
            this.transferStore = transferStore;
        }

        [HttpPost("Install")]
        [DisableRequestSizeLimit]
        [RequestFormLimits(ValueLengthLimit = 16 * 1024, MultipartBodyLengthLimit = 2350000000L)]
        public async Task<IActionResult> Install(
            [FromQuery] Guid agentId,
            [FromForm] bool silentMode = true,
            [FromForm] bool noRestart = true,
            [FromForm] bool verboseLogging = false,
            [FromForm] int timeoutSeconds = 1800,
            [FromForm] string properties = null)
        {
            var file = this.Request.Form.Files.FirstOrDefault();
            if (file == null)
                return GetResult(new CommandResult(Pelbefen.Utilities.ResultStatus.BadRequest, "MSI file is required"));

            if (!string.Equals(Path.GetExtension(file.FileName), ".msi", StringComparison.OrdinalIgnoreCase))
                return GetResult(new CommandResult(Pelbefen.Utilities.ResultStatus.BadRequest, "Only .msi files are supported"));

            var transferId = Guid.NewGuid();
            var writer = this.transferStore.Create(transferId);
            using var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(this.HttpContext.RequestAborted);

            // The hub call is started but not awaited here, so the agent can begin pulling chunks
            // while the upload is still being written. The request author is awaited before the
            // call starts.
            var responseTask = this.agentHubService.InstallMsi(agentId, new RemoteMsiInstallationRequestDto()
            {
                TransferId = transferId,
                FileName = Path.GetFileName(file.FileName),
                SilentMode = silentMode,
                NoRestart = noRestart,
                VerboseLogging = verboseLogging,
                TimeoutSeconds = timeoutSeconds,
                Properties = ParseProperties(properties),
                RequestAuthor = await this.GetRequestAuthor(),
            });
            // Uses the linked token, so the writer stops if the HTTP request aborts or if the
            // early-failure branch below cancels it.
            var writerTask = WriteFileChunks(file, writer, linkedCts.Token);

            var completedTask = await Task.WhenAny(responseTask, writerTask);
            // This branch is taken only when the agent replied first with a non-OK status. An OK
            // reply that arrives first falls through and still waits for the upload to finish.
            if (completedTask == responseTask && responseTask.Result.CommandStatus != Pelbefen.Utilities.ResultStatus.OK)
            {
                linkedCts.Cancel();
                this.transferStore.Complete(transferId);
                try
                {
                    // Cancellation makes the writer throw, and the error is ignored because the
                    // agent's status is what gets reported.
                    await writerTask;
                }
                catch
                {
                }

                return GetResult(new CommandResult(responseTask.Result.CommandStatus));
            }
            // Any upload failure here propagates out of the action before the agent's reply is
            // read.
            await writerTask;

            var response = await responseTask;
            // A single result is wrapped in a one-element list, and a missing result leaves Data
            // null.
            return GetResult(new CommandResult(response.CommandStatus)
            {
                Data = response.Data is null ? null : new List<RemoteMsiInstallationResultDto>() { response.Data },
            });
        }

        [HttpGet("Package")]
        public IActionResult Package([FromQuery] Guid transferId)
        {
            // Both the store read and the response stream use RequestAborted, so a dropped
            // download stops reading.
            var stream = new RemoteFileTransferReadStream(this.transferStore.Read(transferId, this.HttpContext.RequestAborted), this.HttpContext.RequestAborted);
            return this.File(stream, "application/octet-stream");
        }

        /// <summary>
        /// Parses key=value lines into a case-insensitive map in which later duplicates overwrite
        /// earlier ones. For example, "# c\nINSTALLDIR = D:\\App\n=x\nA=b=c" yields INSTALLDIR →
        /// "D:\App" and A → "b=c".
        /// </summary>
        private static Dictionary<string, string> ParseProperties(string properties)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrWhiteSpace(properties))
                return result;

            foreach (var line in properties.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None))
            {
                var trimmed = line.Trim();
                if (string.IsNullOrWhiteSpace(trimmed) || trimmed.StartsWith("#") || trimmed.StartsWith(";"))
                    continue;

                var separatorIndex = trimmed.IndexOf('=');
                // A line with no '=' or a leading '=' (an empty key) is skipped.
                if (separatorIndex <= 0)
                    continue;

                var name = trimmed.Substring(0, separatorIndex).Trim();
                // Only the first '=' splits the line, so any later '=' stays in the value.
                var value = trimmed[(separatorIndex + 1)..].Trim();
                if (!string.IsNullOrWhiteSpace(name))
                    result[name] = value;
            }

            return result;
        }

        /// <summary>
        /// The channel is always completed, either normally at end of stream or with the exception,
        /// so a reader waiting on the transfer is never left hanging.
        /// </summary>
        internal static async Task WriteFileChunks(Microsoft.AspNetCore.Http.IFormFile file, System.Threading.Channels.ChannelWriter<RemoteFileManagerFileChunkDto> writer, CancellationToken cancellationToken)
        {
            var buffer = new byte[128 * 1024];
            try
            {
                await using var inputStream = file.OpenReadStream();
                while (true)
                {
                    int length = await inputStream.ReadAsync(buffer.AsMemory(), cancellationToken);
                    if (length == 0)
                        break;

                    // The range copies the filled part into a new array, so each chunk keeps its
                    // own bytes while the buffer is reused. WriteAsync waits if the channel
                    // applies backpressure.
                    await writer.WriteAsync(new RemoteFileManagerFileChunkDto()
                    {
                        Content = buffer[..length],
                    }, cancellationToken);
                }

                writer.TryComplete();
            }
            catch (Exception exception)
            {
                writer.TryComplete(exception);
                // The rethrow lets Install observe the failure when it awaits the writer task.
                throw;
            }
        }

        private async Task<string> GetRequestAuthor()
        {
            var user = (await this._context.PersonDAORepository.GetAsync(this.User.GetId())).Data.FirstOrDefault();
            // The fallback order is the stored person's full name, then the identity name, then
            // the fixed "Operator".
            return user?.FullName ?? this.User.Identity?.Name ?? "Operator";
        }
    }
}
