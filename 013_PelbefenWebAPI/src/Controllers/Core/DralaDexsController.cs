/*
 * Serves the DralaDex endpoints and the self-update flow for this API. Create and UpdateLicense
 * hand their commands to the mediator. Get and GetDefault read through a system context from the
 * factory and map the entity to a DTO, and they answer with a JSON null when nothing is found. The
 * version endpoints fetch a version file or a version list from the release location, optionally
 * under a channel sub-path, and compare it with this assembly's own version. DoUpdate runs only in
 * single-tenant single-database mode: on Windows it downloads and silently runs an MSI, and
 * elsewhere it starts an update script through sudo and systemd-run, reporting each step to the
 * progress hub.
 */
using AutoMapper;
using Flurl;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Releases;
using Pelbefen.Shared;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Core.DralaDex.Commands;
using System.Diagnostics;
using System.IdentityModel.Tokens.Jwt;
using System.Net.Http.Json;
using System.Runtime.InteropServices;
using System.Security.Claims;

namespace Pelbefen.Web.API.Controllers.Core
{
    using Path = System.IO.Path; // the global alias names Pelbefen.Shared.Path
    [ApiController]
    [Route("api/Core/[controller]")]
    public class DralaDexsController : BaseController
    {
        /// <summary>
        /// Creates the system contexts that Get and GetDefault use; each one is disposed per
        /// request by its using declaration.
        /// </summary>
        private readonly DAOContextFactory contextFactory;
        private readonly ILogger<DralaDexsController> logger;
        private readonly IMapper mapper;

        /// <summary>
        /// Root of the release location; every version, changelog and installer URL is built from
        /// it, with an optional channel added as one more path segment.
        /// </summary>
        private const string pelbefenFtpBase = "https://files.vendor.example/download/dev";

        public DralaDexsController(DAOContext context, IMediator mediator, DAOContextFactory contextFactory, ILogger<DralaDexsController> logger, IMapper mapper) : base(context, mediator)
        {
            this.contextFactory = contextFactory;
            this.logger = logger;
            this.mapper = mapper;
        }


        [HttpPost]
        [Authorize]
        public virtual async Task<IActionResult> Create([FromBody] CreateDralaDexCommand command)
        {
            // The mediator routes the command to its handler, and GetResult from the base
            // controller turns the handler result into the HTTP response.
            var result = await _mediator.Send(command);

            return GetResult(result);
        }

        [HttpPut("UpdateLicense")]
        [Authorize]
        public virtual async Task<IActionResult> UpdateLicense([FromBody] UpdateDralaDexLicenseCommand command)
        {
            var result = await _mediator.Send(command);

            return GetResult(result);
        }

        [HttpGet("{id}")]
        [AllowAnonymous]
        public virtual async Task<ActionResult<DTO.Common.DralaDexDto?>> Get([FromRoute] Guid id)
        {
            // A fresh system context is used here instead of the injected request context, and the
            // using declaration disposes it when the action returns.
            using var systemContext = contextFactory.CreateContextForSystem();

            var entries = await systemContext.DralaDexRepository.GetAsync(id);

            // If Data is null, the null-conditional yields null, so a missing result and an empty
            // result both fall to the null branch.
            var entry = entries.Data?.FirstOrDefault();

            if (entry == null)
            {
                // Returns a JSON null body rather than a 404, so callers must check the value for
                // null.
                return Json(null);
            }

            return mapper.Map<DTO.Common.DralaDexDto>(entry);
        }

        [HttpGet("Default")]
        [AllowAnonymous]
        public async Task<ActionResult<DTO.Common.DralaDexDto?>> GetDefault()
        {
            using var systemContext = contextFactory.CreateContextForSystem();

            var entry = await systemContext.DralaDexRepository.GetDefaultAsync();

            if (entry == null)
            {
                return Json(null);
            }

            return mapper.Map<DTO.Common.DralaDexDto>(entry);
        }

        [HttpGet("CurrentVersion")]
        public async Task<ActionResult<PelbefenVersion>> GetCurrentVersion([FromServices] IHttpClientFactory clientFactory, [FromQuery] string? channel = null)
        {
            try
            {
                // Without a channel the file is read from the base; with channel "beta"
                // AppendPathSegment gives base/beta/current_version.txt.
                var ftpPath = pelbefenFtpBase;

                if (channel != null)
                {
                    ftpPath = ftpPath.AppendPathSegment(channel);
                }

                var client = clientFactory.CreateClient();

                // The text file's content is parsed as JSON into a PelbefenVersion.
                return await client.GetFromJsonAsync<PelbefenVersion>($"{ftpPath}/current_version.txt");
            }
            catch
            {
                // Any failure, whether network, HTTP status or JSON parsing, ends here and the
                // action yields no version.
                return null;
            }
        }
        [HttpGet("IsCurrentVersion")]
        public async Task<ActionResult<bool>> IsCurrentVersion([FromServices] IHttpClientFactory clientFactory, string? channel = null)
        {
            var client = clientFactory.CreateClient();

            try
            {
                var ftpPath = pelbefenFtpBase;

                if (channel != null)
                {
                    ftpPath = ftpPath.AppendPathSegment(channel);
                }

                var orVer = await client.GetFromJsonAsync<PelbefenVersion>($"{ftpPath}/current_version.txt");

                // Version.Parse needs two to four numeric parts, such as "2.3.1"; a malformed
                // string throws and lands in the catch.
                var currentversion = Version.Parse(orVer.Version);

                // The comparison is made against the version of the running API assembly.
                var installedVersion = typeof(DralaDexsController).Assembly.GetName().Version;

                return installedVersion >= currentversion;
            }
            catch
            {
                // On any failure the build is reported as current, so a fetch error never suggests
                // an update.
                return true;
            }
        }
        [HttpGet("Changelog")]
        public async Task<ActionResult<List<PelbefenVersion>>> Changelog([FromServices] IHttpClientFactory clientFactory, string? channel = null)
        {
            var client = clientFactory.CreateClient();

            var ftpPath = pelbefenFtpBase;

            if (channel != null)
            {
                ftpPath = ftpPath.AppendPathSegment(channel);
            }

            // There is no try/catch here, so a failed fetch or parse propagates as an exception,
            // unlike in the two endpoints above.
            var allVer = await client.GetFromJsonAsync<List<PelbefenVersion>>($"{ftpPath}/product_versions.json");

            var installedVersion = typeof(DralaDexsController).Assembly.GetName().Version;

            var result = allVer.Where(x => Version.Parse(x.Version) > installedVersion).ToList();

            return result;
        }

        /// <summary>
        /// Returns Guid.Empty when no update is attempted (wrong tenancy mode, no newer version, or
        /// an unsupported Linux layout). Otherwise it returns a new Guid, even after a failed
        /// install or start; progress text goes to the hub under reportProgressId.
        /// </summary>
        [HttpPost("DoUpdate")]
        public async Task<ActionResult<Guid>> DoUpdate([FromServices] IHttpClientFactory clientFactory, [FromServices] IItemChangeHubService itemChangeHub, [FromServices] DAOContext context, CancellationToken cancellationToken, Guid reportProgressId, string? channel = null, [FromForm(Name = "Password")] string? password = null)
        {
            logger.LogInformation($"Automatic update started");

            // Self-update is only carried out in single-tenant single-database mode; every other
            // mode stops here.
            if (context.TenancyMode != DatabaseTenancyMode.SingleTenant_SingleDatabase)
            {
                logger.LogInformation($"Automatic update not supported in multitenant database configuration");

                await itemChangeHub.ProgressReport(reportProgressId, $"Automatic update not supported in multitenant database configuration");

                return Guid.Empty;
            }

            var client = clientFactory.CreateClient();

            var ftpPath = pelbefenFtpBase;

            if (channel != null)
            {
                ftpPath = ftpPath.AppendPathSegment(channel);
            }

            logger.LogInformation($"Started");

            await itemChangeHub.ProgressReport(reportProgressId, $"Started");

            var orVer = await client.GetFromJsonAsync<PelbefenVersion>($"{ftpPath}/current_version.txt");

            var currentversion = Version.Parse(orVer.Version);

            var installedVersion = typeof(DralaDexsController).Assembly.GetName().Version;

            // Same comparison as in IsCurrentVersion, but here a fetch or parse failure is not
            // caught and ends the request with an exception.
            if (installedVersion >= currentversion)
            {
                logger.LogInformation($"No new version found");

                await itemChangeHub.ProgressReport(reportProgressId, $"No new version found");

                return Guid.Empty;
            }

            logger.LogInformation($"New version found");

            await itemChangeHub.ProgressReport(reportProgressId, $"New version found");

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                async Task DownloadName(string name)
                {
                    // The file is always saved under the fixed installer name, which is the same
                    // path the msiexec step below reads.
                    var installerPath = Path.Combine(Program.TempDirectory, "Pelbefen.Web.Setup.msi");

                    logger.LogInformation($"Downloading installer: " + name);

                    await itemChangeHub.ProgressReport(reportProgressId, $"Downloading installer: " + name);

                    var request = new HttpRequestMessage(HttpMethod.Get, $"{ftpPath}/{name}");

                    // ResponseHeadersRead returns once the headers arrive, so the body streams to
                    // disk in chunks instead of being buffered, and the Content-Length header can
                    // be read first.
                    var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);

                    // This is null when the server sends no Content-Length; progress then stays at
                    // 0% for the whole download.
                    var lenght = response.Content.Headers.ContentLength;

                    using (var memoryStream = response.Content.ReadAsStream())
                    {
                        if (!Directory.Exists(Program.TempDirectory))
                        {
                            Directory.CreateDirectory(Program.TempDirectory);
                        }

                        // Any earlier installer is removed before the new one is written.
                        if (System.IO.File.Exists(installerPath))
                        {
                            System.IO.File.Delete(installerPath);
                        }

                        using var streamToWriteTo = System.IO.File.Open(installerPath, FileMode.Create);

                        var buffer = new byte[4096]; // 4 KB buffer
                        long totalRead = 0;
                        int bytesRead;

                        int percentage = 0;

                        logger.LogInformation($"{percentage}%");

                        await itemChangeHub.ProgressReport(reportProgressId, $"{percentage}%");

                        while ((bytesRead = memoryStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            totalRead += bytesRead;
                            streamToWriteTo.Write(buffer, 0, bytesRead);

                            // The percentage is bytes so far over Content-Length, truncated; for
                            // example, 52,000 of 200,000 bytes gives 26.
                            var newPercentage = lenght > 0 ? (int)(((double)totalRead / (double)lenght) * 100) : percentage;

                            // Reports only when the value enters a new block of ten. Going from 26
                            // to 29 stays in block 2 and is silent, while 31 enters block 3 and is
                            // reported, so a download sends at most about ten reports.
                            if (((newPercentage / 10)) > (percentage / 10))
                            {
                                percentage = newPercentage;

                                logger.LogInformation($"{percentage}%");

                                await itemChangeHub.ProgressReport(reportProgressId, $"{percentage}%");
                            }
                        }
                    }

                    logger.LogInformation($"Downloaded installer: " + name);

                    await itemChangeHub.ProgressReport(reportProgressId, $"Downloaded installer: " + name);
                }

                await DownloadName("Pelbefen.Web.Setup.msi");

                await itemChangeHub.ProgressReport(reportProgressId, "Installing...");

                Process process = new Process();

                var msiPath = Path.Combine(Program.TempDirectory, "Pelbefen.Web.Setup.msi");

                process.StartInfo.FileName = "msiexec";

                process.StartInfo.WorkingDirectory = Program.TempDirectory;
                // /i installs the package, /qn runs it with no UI, /norestart prevents a reboot,
                // and /l* writes a full log to install_log.txt in the working directory.
                process.StartInfo.Arguments = "/i \"" + msiPath + "\" REINSTALLMODE=amus /qn /norestart /l* install_log.txt";
                process.StartInfo.CreateNoWindow = true;
                process.Start();

                // The token cancels only this wait; msiexec itself keeps running.
                await process.WaitForExitAsync(cancellationToken);

                // A nonzero exit code is reported, but the action still returns a new Guid below.
                if (process.ExitCode != 0)
                {
                    logger.LogInformation($"Install failed, process returned code: {process.ExitCode}");

                    await itemChangeHub.ProgressReport(reportProgressId, $"Install failed, process returned code: {process.ExitCode}");
                }
                else
                {
                    logger.LogInformation($"Install success");

                    await itemChangeHub.ProgressReport(reportProgressId, $"Install success");
                }
            }
            else
            {
                // The trailing separator is trimmed so that GetFileName yields the API folder name
                // and GetDirectoryName yields the install root; for example, /opt/app/Web.API/
                // gives Web.API and /opt/app.
                var apiDirectory = Path.TrimEndingDirectorySeparator(Program.ExecutableDirectory);
                var pelbefenDir = Path.GetDirectoryName(apiDirectory);

                // Resources is copied next to the API executable.
                // Expected layout is <install root>/Web.API and <install root>/Web.Console.
                var updateScript = Path.Combine(apiDirectory, "Resources", "update.sh");

                // Starts only if the API folder is named Web.API, a sibling Web.Console exists and
                // the script is present.
                if (pelbefenDir == null || Path.GetFileName(apiDirectory) != "Web.API" || !Directory.Exists(Path.Combine(pelbefenDir, "Web.Console")) || !System.IO.File.Exists(updateScript))
                {
                    logger.LogError("Linux update not started: expected Web.API and Web.Console in one directory, API runs from {ApiDir}, script {UpdateScript}", apiDirectory, updateScript);
                    await itemChangeHub.ProgressReport(reportProgressId, "Linux update not started: unsupported installation layout. See the API log for details.");
                    return Guid.Empty;
                }

                // A UTC timestamp plus a Guid in N format gives each transient unit a unique name,
                // so repeated updates do not reuse a unit name.
                var updateUnit = $"pelbefen-web-update-{DateTime.UtcNow:yyyyMMddHHmmss}-{Guid.NewGuid():N}";

                // A transient systemd unit keeps the whole update outside this API service and keeps writing to a log file.
                var updateLogDirectory = "/var/log/pelbefen/updates";
                var updateLog = $"{updateLogDirectory}/{updateUnit}.log";

                logger.LogInformation("Update script location: " + updateScript);
                logger.LogInformation("WorkingDirectory directory: " + pelbefenDir);
                logger.LogInformation("Linux update log: " + updateLog);
                logger.LogInformation("Starting Linux update as transient systemd unit: " + updateUnit);

                await itemChangeHub.ProgressReport(reportProgressId, "Starting Linux update");

                try
                {
                    var startInfo = new ProcessStartInfo
                    {
                        FileName = "sudo",
                        WorkingDirectory = pelbefenDir,
                        RedirectStandardInput = true,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                        UseShellExecute = false,
                        CreateNoWindow = true
                    };

                    // The password is piped to sudo through stdin.
                    startInfo.ArgumentList.Add("-S");
                    // -S reads the password from stdin, -k ignores cached credentials, and -p with
                    // an empty string removes the prompt text from the output.
                    startInfo.ArgumentList.Add("-k");
                    startInfo.ArgumentList.Add("-p");
                    startInfo.ArgumentList.Add(string.Empty);
                    // systemd-run starts the command as a transient unit under the service
                    // manager, so the script's lifetime is not tied to this API process.
                    startInfo.ArgumentList.Add("systemd-run");
                    startInfo.ArgumentList.Add($"--unit={updateUnit}");
                    startInfo.ArgumentList.Add($"--property=WorkingDirectory={pelbefenDir}");
                    startInfo.ArgumentList.Add("/bin/sh");
                    startInfo.ArgumentList.Add("-c");
                    // Inside sh -c, "pelbefen-update" becomes $0 and the next four arguments
                    // become $1 to $4: the log directory to create, the script, the release URL
                    // given to it, and the log file that collects its stdout and stderr. Passing
                    // them as arguments keeps paths with spaces intact.
                    startInfo.ArgumentList.Add("mkdir -p \"$1\" && exec /bin/sh \"$2\" \"$3\" >> \"$4\" 2>&1");
                    startInfo.ArgumentList.Add("pelbefen-update");
                    startInfo.ArgumentList.Add(updateLogDirectory);
                    startInfo.ArgumentList.Add(updateScript);
                    startInfo.ArgumentList.Add(ftpPath.ToString());
                    startInfo.ArgumentList.Add(updateLog);

                    using var process = Process.Start(startInfo) ?? throw new InvalidOperationException("Failed to start sudo process");

                    // The password is written once and stdin is closed, so sudo sees the end of
                    // input and does not wait for more.
                    await process.StandardInput.WriteLineAsync(password ?? string.Empty);
                    process.StandardInput.Close();

                    // Both streams are drained concurrently before waiting for exit, so a full
                    // pipe cannot block the child process.
                    var outputTask = process.StandardOutput.ReadToEndAsync();
                    var errorTask = process.StandardError.ReadToEndAsync();

                    await process.WaitForExitAsync(cancellationToken);

                    var output = await outputTask;
                    var error = await errorTask;

                    // This is the exit code of sudo and systemd-run, which tells whether the unit
                    // was started; the script's own outcome goes only to the update log.
                    if (process.ExitCode != 0)
                    {
                        logger.LogError("Failed to start Linux update (exit code {ExitCode}): {Error}", process.ExitCode, error);
                        await itemChangeHub.ProgressReport(reportProgressId, $"Failed to start Linux update (exit code {process.ExitCode}). See the API log for details.");
                        return Guid.NewGuid();
                    }

                    logger.LogInformation("Linux update started: {Output}", output.Trim());
                    await itemChangeHub.ProgressReport(reportProgressId, "Linux update started. Progress is written to the server update log.");
                }
                catch (Exception ex)
                {
                    // Exceptions from starting the process or from the wait, including
                    // cancellation, are logged and reported, and execution then falls through to
                    // return a new Guid.
                    logger.LogError(ex, "Failed linux update");
                    await itemChangeHub.ProgressReport(reportProgressId, "Failed linux update. See the API log for details.");
                }
            }

            return Guid.NewGuid();
        }
    }
}
