/*
 * Prepares and launches remote connections to agents. The GET Select works out whether a Windows
 * agent has a desktop session that can be used for a reverse VNC connection and renders a form
 * partial. The POST Select returns JSON with either an agent-supplied VNC password or a locally
 * generated one. Start picks a port and password from the "remoteconnection" settings and
 * redirects to Connection2 with everything in the query string. ConnectionWebRtc renders a WebRTC
 * view with configured ICE servers. The MeshCommander actions build a redirect to the configured
 * base URL.
 */
using Flurl;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.Settings.Configuration;
using System.IO;

namespace Pelbefen.Web.Console.Controllers
{
    [Authorize]
    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium, default(Shared.PermissionCode), null)]
    public class RemoteDesktopsController : BaseHorizonController
    {
        readonly IStringLocalizer<RemoteDesktopsController> localizer;

        public RemoteDesktopsController(ApiContext apiContext,NotificationService notifficationService, AutoMapper.IMapper mapper, IStringLocalizer<RemoteDesktopsController> localizer) : base(apiContext, notifficationService, mapper)
        {
            this.localizer = localizer;
        }

        public IActionResult Index()
        {
           return View();
        }

        [HttpGet]
        public async Task<IActionResult> Select(Guid? agentId,Guid? issueId)
        {
            // When an issue is given, its author agent replaces any agentId passed in, and the
            // model-state entry for agentId is dropped so validation of that parameter no longer
            // counts.
            if (issueId.HasValue)
            {
                var issue = await apiContext.Issues.WithAuthorAgent().GetAsync(issueId.Value);
                ModelState.Remove("agentId");
                agentId = issue.AuthorAgentId;
            }
            if (agentId == null)
            {
                return JsonNotSucced();
            }
            try
            {
                var model = new SelectRemoteDesktopFormVM() ;
                var agent = await apiContext.AgentClient
                                      .WithAgentTypes()
                                      .GetAsync(agentId.Value);
                // Only the Windows agent type counts as a desktop; any other type is forced to
                // "mobile" later, whatever the desktop-info call returned.
                var isDesktop = agent.AgentType.SystemCode == Shared.SystemTypeCode.AgentTypeWindows;
                // Any exception from the desktop-info request, or from reading its first session,
                // is caught here and leaves Reverse as "false" instead of failing the whole form.
                try
                {
                    var result = await apiContext.WindowsAgent.RemoteDesktopInfo(new GetAgentDesktopRemoteDesktopInfoQuery() { AgentId = agentId.Value });
                    var responseInfo = result.Content?.FirstOrDefault();
                    if (responseInfo != null)
                    {
                        // Reverse is a string flag with three values ("true", "false", "mobile")
                        // that the POST Select and Start later test as text.
                        model.Reverse = "true";
                        // The preselected session is the first user desktop of the first info
                        // entry returned.
                        model.SessionId = responseInfo.UserDesktops.FirstOrDefault().SessionId;
                        model.DesktopInfo = responseInfo;
                    }
                    else
                    {
                        model.Reverse = "false";
                    }
                }
                catch (Exception)
                {
                    model.Reverse = "false";
                }

                model.AgentId = agentId.Value;
                if (!isDesktop)
                {
                    model.Reverse = "mobile";
                }
                model.LastIP = agent.LastIP;
                return PartialView(model);
            }
            catch (Exception)
            {
                return JsonNotSucced();
            }
            
        }
        [HttpPost]
        public async Task<IActionResult> Select(SelectRemoteDesktopFormVM model)
        {
            // On a validation failure the desktop info is fetched again, taking its first entry,
            // so the re-rendered Select partial can list the sessions once more.
            if (!ModelState.IsValid)
            {
                model.DesktopInfo = (await apiContext.WindowsAgent.RemoteDesktopInfo(new GetAgentDesktopRemoteDesktopInfoQuery() { AgentId = model.AgentId })).Content[0];
                return await JsonNotSucceedPartial("Select", model); ;
            }
            // Only "true" asks the agent for a VNC password; "false" and "mobile" both take the
            // local random-password branch.
            if (model.Reverse == "true")
            {
                try
                {
                    var vncResponse = await apiContext.WindowsAgent.RequestVncPassword(new AgentDesktopRequestVncPasswordCommand() { AgentId = model.AgentId, SessionId = model.SessionId });
                    // A successful response sends the agent's password back as JSON. A failed
                    // response or any exception falls through to the same "User revoked VNC
                    // connection" error below.
                    if (vncResponse.IsSuccess)
                    {
                        return Json(new { IsSucceded = true, AgentId = model.AgentId, SessionId = model.SessionId, Reverse = model.Reverse, Password = vncResponse.Content, model.LastIP });
                    }
                }
                catch (Exception)
                {

                }

                ModelState.AddModelError("", localizer["User revoked VNC connection"]);
                model.DesktopInfo = (await apiContext.WindowsAgent.RemoteDesktopInfo(new GetAgentDesktopRemoteDesktopInfoQuery() { AgentId = model.AgentId })).Content[0];
                return await JsonNotSucceedPartial("Select", model);
            }
            else
            {
                // GetRandomFileName returns an 8.3-style name of random characters, so the first 8
                // characters before the dot serve as the password.
                var passwordRandom = Path.GetRandomFileName().Substring(0, 8);
                return Json(new { IsSucceded = true,  AgentId = model.AgentId, model.SessionId, model.Reverse, Password = passwordRandom, model.LastIP });
            }

        }
        public async Task<IActionResult> ConnectionWebRtc(Guid? agentId, string ipAddress = null, int? customPort = null, string reverse = "0", string resize = null, string sessionId = null, string password = null, bool autoconnect = false)
        {
            var agent = await apiContext.AgentClient.GetAsync(agentId.Value);
            // The display name uses Name, then NetworkName, then LastIP, taking the first that is
            // not null.
            var connectionName = agent.Name ?? agent.NetworkName ?? agent.LastIP;

            var remoteSettings = await apiContext.Configuration.GetSection<RemoteConnectionConfigurationDto>("remoteconnection");

            return View("ConnectionWebRtc", new ConnectionWebRtcVM()
            {
                Name = connectionName,
                AgentId = agentId.Value,
                SessionId = sessionId,
                IceServers = remoteSettings.GetWebRtcIceServers()
            });
        }
        public async Task<IActionResult> Start(Guid? agentId, string ipAddress = null, int? customPort = null, string reverse = "0", string resize = null, string sessionId = null, string password = null, bool autoconnect = false)
        {
            // A given agentId always overrides the ipAddress argument with the agent's last known
            // IP.
            if (agentId != null)
            {
               var agent = await apiContext.AgentClient.GetAsync(
                    agentId.Value
                    );
                ipAddress = agent.LastIP; 
            }

            // Port and password defaults are applied only when no custom port is given, so a
            // caller that passes a port keeps its own password, including none.
            if(customPort == null)
            {
                var remoteSettings = await apiContext.Configuration.GetSection<RemoteConnectionConfigurationDto>("remoteconnection");
                // Example: reverse "mobile", customPort null, password null gives an 8-character
                // random password and VncListeningViewerPort; reverse "0" gives VncViewerPort and
                // leaves the password as passed.
                if (reverse == "1" || reverse == "true" || reverse == "y" || reverse == "mobile")
                {
                    if (string.IsNullOrEmpty(password))
                    {
                        password = Path.GetRandomFileName().Substring(0,8);
                    }
                    customPort = remoteSettings.VncListeningViewerPort;
                }
                else
                {
                    customPort = remoteSettings.VncViewerPort;
                }
            }
            

            // The action URL is lowercased before sessionid and password are appended by Flurl, so
            // those two values keep their case while every other parameter is lowercased.
            return Redirect(Url.Action("Connection2",new { 
                agentId =  agentId,
                ipAddress =  ipAddress,
                customPort = customPort,
                reverse =  reverse,
                resize =  resize,
                autoconnect = autoconnect
            }).ToLower().SetQueryParams(new {
                sessionid = sessionId,
                password = password
            }).ToString());
        }
        public async Task<IActionResult> Connection2(Guid? agentId, string ipAddress = null)
        {
            return View();
        }

        public async Task<IActionResult> MeshCommanderRedirect(Guid? agentId)
        {
            var meshCommanderSettings = await apiContext.Configuration.GetSection<MeshCommanderConfigurationDto>("mesh_commander");
            var agent = await apiContext.AgentClient.GetAsync(agentId.Value);

            // Appending SetQueryParams on an empty string yields just the query part, which is
            // concatenated onto BaseUrl. The host prefers NetworkName and falls back to LastIP.
            var url = meshCommanderSettings.BaseUrl + "".SetQueryParams(new
            {
                net = "connect",
                connect = "1",
                host = agent.NetworkName ?? agent.LastIP,
                p = 11
            });

            return Redirect(url);
        }
        public async Task<IActionResult> MeshCommanderRedirectByParams(string ip, string networkName)
        {
            var meshCommanderSettings = await apiContext.Configuration.GetSection<MeshCommanderConfigurationDto>("mesh_commander");

            // Same URL as MeshCommanderRedirect, but the host comes from the parameters without an
            // agent lookup; networkName wins when it is not null.
            var url = meshCommanderSettings.BaseUrl + "".SetQueryParams(new
            {
                net = "connect",
                connect = "1",
                host = networkName ?? ip,
                p = 11
            });

            return Redirect(url);
        }
    }
}
