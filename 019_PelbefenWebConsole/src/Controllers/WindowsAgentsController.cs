/*
 * Serves the console's Windows agent pages and grid data by forwarding each request to the backend
 * API through apiContext, then shaping the responses into Kendo grid results, partial views, JSON
 * flags or downloadable files. Most actions first check that the user holds at least one Windows
 * agent permission, while a few rely only on their AuthorizePolice attribute. Grid-based actions
 * build an AgentGridVM and must run Initialize before InitializeAssetColumns. The MSRA
 * remote-assistance pair works as a GET that loads the agent's desktop session into a partial view
 * and a POST that sends either an invitation request or an offer. Control characters are stripped
 * from every value that goes into a generated RDP file.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Releases;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Agent;
using Pelbefen.Web.Console.Models.AgentInventory.WindowsAgent;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers;

[Authorize]
[AuthorizePolice(true)]
public class WindowsAgentsController : BaseHorizonController
{
    /// <summary>
    /// Supplies the text for the MSRA warning and error messages; the shared, agent and asset
    /// localizers are only handed to the grid models during initialization.
    /// </summary>
    private readonly IStringLocalizer<WindowsAgentsController> localizer;
    private readonly IStringLocalizer<SharedResource> sharedLocalizer;
    private readonly IStringLocalizer<AgentGridInlineVM> agentLocalizer;
    private readonly IStringLocalizer<AssetVM> assetLocalizer;

    public WindowsAgentsController(ApiContext apiContext, NotificationService notificationService, IMapper mapper, IStringLocalizer<WindowsAgentsController> localizer, IStringLocalizer<SharedResource> sharedLocalizer, IStringLocalizer<AgentGridInlineVM> agentLocalizer, IStringLocalizer<AssetVM> assetLocalizer) : base(apiContext, notificationService, mapper)
    {
        this.localizer = localizer;
        this.sharedLocalizer = sharedLocalizer;
        this.agentLocalizer = agentLocalizer;
        this.assetLocalizer = assetLocalizer;
    }

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> Index(Guid? viewDefinitionId, Guid? reportId)
    {
        // Deny access if the user doesn't have at least one agent-related permission
        if (!User.HasAnyWindowsAgentsPermission())
        {
            return Forbid();
        }

        // Grid name "AgentGrid" with configuration-assignment mode off and ExtraFilter enabled;
        // the three setup calls below run in this order, and GridResult renders only after all of
        // them have finished.
        var model = new AgentGridVM("AgentGrid", configurationAssigmentMode: false) { ExtraFilter = true };
        await model.Initialize(this.apiContext, this.sharedLocalizer, this.agentLocalizer, this.assetLocalizer, this.mapper);
        await model.InitializeAssetColumns(this.apiContext, this.sharedLocalizer);
        await this.InitializedGridReport(model, viewDefinitionId);

        var result = await this.GridResult(model, viewDefinitionId);
        return result;
    }

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, bool filterByConfigurationGroup = false, bool filterByOmmitConfigurationGroup = false, Guid? configurationGroupId = null, Guid? ommitConfigurationGroupId = null)
    {
        if (!User.HasAnyWindowsAgentsPermission())
        {
            return JsonForbid();
        }

        var apiResponse = await apiContext.AgentClient.GetWindowsAgentList(Request, new GetWindowsAgentListQuery()
        {
            FilterByConfigurationGroup = filterByConfigurationGroup,
            FilterByOmmitConfigurationGroup = filterByOmmitConfigurationGroup,
            OmmitConfigurationGroupId = ommitConfigurationGroupId,
            ConfigurationGroupId = configurationGroupId
        });

        // Projects each DTO into an AgentVM for the Kendo grid. Both date fields are converted
        // from LastSeenDate to server local time, so both columns show that converted value.
        var dataRequest = apiResponse.ToDataSourceResult(x => new AgentVM
        {
            Id = x.Id,
            IsActive = x.IsActive,
            AgentVersion = x.AgentVersion,
            LastIP = x.LastIP,
            NetworkName = x.NetworkName,
            ServiceTag = x.ServiceTag,
            HddSerialNumber = x.HddSerialNumber,
            MotherBoardSerialNumber = x.MotherBoardSerialNumber,
            LoggedUser = x.LoggedUser,
            LastLoggedUserLogin = x.LastLoggedUserLogin,
            TeamViewerId = x.TeamViewerId,
            LastSeenDate = x.LastSeenDate.ToLocalTime(),
            CreatedDate = x.LastSeenDate.ToLocalTime(),
            WarrantyExpired = x.WarrantyExpired
        });

        return Json(dataRequest);
    }

    /// <summary>
    /// Every filter argument goes through to the API query unchanged; null lists and ids are passed
    /// on as null, and this action applies no filtering of its own.
    /// </summary>
    public async Task<JsonResult> AllForGrid([DataSourceRequest] DataSourceRequest request, bool filterByConfigurationGroup = false, bool filterByOmmitConfigurationGroup = false, bool includeHasConfigurationOverrides = false, Guid? configurationGroupId = null, Guid? organizationId = null, Guid? ommitConfigurationGroupId = null, bool withAsset = false, List<Guid> agentIds = null, List<Guid> organizationalStructureIds = null, List<Guid> locationStructureIds = null, List<Guid> agentConditionalGroupIds = null, List<string> assetColumnsVisible = null)
    {
        if (!User.HasAnyWindowsAgentsPermission())
        {
            return JsonForbid();
        }

        // Starts a client query with WithConfigurationGroup; the GetWindowsAgentForGrid call below
        // runs on this builder, not on the bare AgentClient.
        var query = apiContext.AgentClient.WithConfigurationGroup();
        var queryParams = new GetWindowsAgentGridInlineListQuery()
        {
            FilterByConfigurationGroup = filterByConfigurationGroup,
            FilterByOmmitConfigurationGroup = filterByOmmitConfigurationGroup,
            OmmitConfigurationGroupId = ommitConfigurationGroupId,
            OrganizationId = organizationId,
            ConfigurationGroupId = configurationGroupId,
            WithAsset = withAsset,
            AgentIds = agentIds,
            OrganizationalStructureIds = organizationalStructureIds,
            LocationStructureIds = locationStructureIds,
            AgentConditionalGroupIds = agentConditionalGroupIds,
            AssetColumnsVisible = assetColumnsVisible
        };
        // HasConfigurationOverrides is added to the query's with-list only when the caller asks
        // for it, so the extra field is included in the request just for those calls.
        if (includeHasConfigurationOverrides)
        {
            queryParams.AddWith(nameof(AgentGridInlineDto.HasConfigurationOverrides));
        }
        var apiResponse = await query.GetWindowsAgentForGrid(Request, queryParams);

        var dataRequest = apiResponse.ToDataSourceResult(x => new AgentGridInlineVM(x));

        return Json(dataRequest);
    }

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<JsonResult> AllForList([DataSourceRequest] DataSourceRequest request)
    {
        // Returns every Windows agent in list form, with no filter arguments; the
        // DataSourceRequest from the grid is applied afterwards, in ToDataSourceResult.
        var apiResponse = await apiContext.AgentClient.GetAllWindowsAgentForList(Request);

        var dataRequest = apiResponse.ToDataSourceResult(dto => new AgentListInlineVM(dto));

        return Json(dataRequest);
    }

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> DownloadWindowsAgent()
    {
        // Deny access if the user doesn't have at least one agent-related permission
        if (!User.HasAnyWindowsAgentsPermission())
        {
            return Forbid();
        }

        var apiResponse = await apiContext.WindowsAgent.GetWindowsAgentInstaller();
        // A failed API call notifies the client with the API response and then returns 400, so no
        // file is streamed.
        if (!apiResponse.IsSuccess)
        {
            await NotiffyClientAsync(apiResponse, true);
            return BadRequest();
        }

        var agentFile = apiResponse.GetFile();
        // The version in the download name comes from the "AgentVersionCurrent" configuration
        // value and is read independently of the installer itself.
        var version = await apiContext.Configuration.GetConfigurationValue("AgentVersionCurrent");

        // Obtener el contenido como Stream
        var stream = await agentFile.GetContentStream();
        stream.Position = 0; // Asegurar que el cursor esté al principio

        return File(stream, agentFile.GetContentType(), $"Pelbefen.Agent.Desktop.Setup.{version}.msi");
    }

    /// <summary>
    /// Builds a one-line RDP file whose only setting is the agent's last known IP. The file name
    /// uses the network name, or the IP when the name is null, plus the logged user, so an agent
    /// named PC1 with user bob gives "remote_PC1 (bob).rdp".
    /// </summary>
    public async Task<IActionResult> GenerateRdpFile(Guid id)
    {
        var agent = await apiContext.AgentClient.GetAsync(id);
        string rdpContent = $"full address:s:{RemoveControlChars(agent.LastIP)}";

        // ASCII encoding turns any non-ASCII character in the address into '?'.
        byte[] fileBytes = Encoding.ASCII.GetBytes(rdpContent);
        return File(fileBytes, "text/plain", $"remote_{RemoveControlChars(agent.NetworkName ?? agent.LastIP)} ({RemoveControlChars(agent.LoggedUser)}).rdp");
    }

    /// <summary>
    /// Same output as GenerateRdpFile, but built from caller-supplied values with no agent lookup;
    /// all three values are cleaned before use, so a null network name still falls back to the
    /// cleaned IP.
    /// </summary>
    public async Task<IActionResult> GenerateRdpFileFromParams(string ip, string networkName, string loggedUser)
    {
        ip = RemoveControlChars(ip);
        networkName = RemoveControlChars(networkName);
        loggedUser = RemoveControlChars(loggedUser);
        string rdpContent = $"full address:s:{ip}";

        byte[] fileBytes = Encoding.ASCII.GetBytes(rdpContent);
        return File(fileBytes, "text/plain", $"remote_{networkName ?? ip} ({loggedUser}).rdp");
    }

    /// <summary>
    /// Drops every char for which char.IsControl is true, so CR and LF cannot start a new line in
    /// the RDP content and cannot break the file name. For example "a\r\nb" becomes "ab". A null
    /// input returns null, which lets the callers' ?? fallback still work.
    /// </summary>
    private static string RemoveControlChars(string value)
    {
        return value == null ? null : new string(value.Where(c => !char.IsControl(c)).ToArray());
    }

    [HttpGet]
    public async Task<IActionResult> RequestMsraInvitation(Guid agentId)
    {
        // The outer catch covers a failed agent lookup; the inner try below turns failures to
        // reach the agent's desktop info into a localized warning.
        try
        {
            var model = new RequestMsraInvitationVM();

            var agent = await apiContext.AgentClient.WithAgentTypes().GetAsync(agentId);

            model.TargetIp = agent.LastIP;

            try
            {
                var remoteDesktopInfoResponse = await apiContext.WindowsAgent.RemoteDesktopInfo(new GetAgentDesktopRemoteDesktopInfoQuery() { AgentId = agentId });
                var remoteDesktopInfo = remoteDesktopInfoResponse.Content?.FirstOrDefault();

                if (remoteDesktopInfo != null)
                {
                    // Uses the session of the first user desktop. If UserDesktops is empty,
                    // FirstOrDefault returns null, the property access throws, and the inner catch
                    // reports the same warning as the no-info branch.
                    model.SessionId = remoteDesktopInfo.UserDesktops.FirstOrDefault().SessionId;
                    model.DesktopInfo = remoteDesktopInfo;
                }
                else
                {
                    await Notify(localizer["Cannot contact with agent"], ResultMessageLevel.Warning);
                    return JsonNotSucced();
                }
            }
            catch
            {
                await Notify(localizer["Cannot contact with agent"], ResultMessageLevel.Warning);
                return JsonNotSucced();
            }


            model.AgentId = agentId;
            return PartialView(model);
        }
        catch
        {
            return JsonNotSucced();
        }
    }

    /// <summary>
    /// The POST handles both MSRA modes; every path ends by re-rendering the RequestMsraInvitation
    /// partial, with Success set only when the API call succeeds.
    /// </summary>
    [HttpPost]
    public async Task<IActionResult> RequestMsraInvitation(RequestMsraInvitationVM model)
    {
        if (ModelState.IsValid)
        {
            try
            {
                if (model.Mode == MsraMode.AskForInvitation)
                {
                    // GetRandomFileName returns an 8.3 style name such as "k3jd9x2q.ab1"; cutting
                    // the last four characters removes the dot and extension and leaves an
                    // 8-character password, "k3jd9x2q".
                    string randomPassword = System.IO.Path.GetRandomFileName();
                    var password = randomPassword.Substring(0, randomPassword.Length - 4);

                    var requestResponse = await apiContext.WindowsAgent.RequestMsraInvitation(new RequestMsraInvitationCommand
                    {
                        AgentId = model.AgentId,
                        SessionId = model.SessionId,
                        Password = password.ToString()
                    });

                    if (requestResponse.IsSuccess)
                    {
                        // Only the first result entry is read; its password, file name and file
                        // data are copied onto the model for the re-rendered partial.
                        var response = requestResponse.Content[0];
                        model.Password = response.Password;
                        model.FileName = response.FileName;
                        model.FileData = response.FileData;
                        model.Success = true;
                        return await JsonNotSucceedPartial("RequestMsraInvitation", model);
                    }
                }
                else
                {
                    // In offer mode the agent is fetched again so that its last IP and logged user
                    // become the target of the help offer; the posted model supplies only the
                    // agent id.
                    var agent = await apiContext.AgentClient.WithAgentTypes().GetAsync(model.AgentId);
                    //Perform offer invitation
                    var requestResponse = await apiContext.WindowsAgent.OfferMsraHelp(new OfferMsraHelpCommand
                    {
                        TargetIp = agent.LastIP,
                        TargetAccount = agent.LoggedUser,
                    });
                    if (requestResponse.IsSuccess)
                    {
                        model.Success = true;
                        return await JsonNotSucceedPartial("RequestMsraInvitation", model);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception message is appended to the localized error. Execution then also
                // reaches the generic error below, so a thrown call leaves two model errors.
                ModelState.AddModelError("", $"{localizer["User revoked MSRA request"]}: {ex.Message}");
            }
        }

        // Reached on invalid model state, on an unsuccessful API response, or after an exception;
        // the generic localized error is always added on these paths.
        ModelState.AddModelError("", $"{localizer["User revoked MSRA request"]}");

        // Retrieve DesktopInfo in case of failure
        model.DesktopInfo = (await apiContext.WindowsAgent.RemoteDesktopInfo(new GetAgentDesktopRemoteDesktopInfoQuery() { AgentId = model.AgentId }))
            .Content?.FirstOrDefault();

        return await JsonNotSucceedPartial("RequestMsraInvitation", model);
    }

    [HttpGet]
    [MarkedAsSecured("This action is secured internally.")]
	public async Task<IActionResult> Select(Guid? filteredConfigurationGroupId = null)
	{
        // Deny access if the user doesn't have at least one agent-related permission
        if (!User.HasAnyWindowsAgentsPermission())
        {
            return Forbid();
        }
        // The second argument is the configuration group used to filter the selection grid; the
        // display flags are set before Initialize runs.
        var grid = new AgentGridVM("SelectAgentAssignedConfGroupGrid", filteredConfigurationGroupId);
        grid.Maximize = false;
        grid.AutoFill = true;
        grid.Editable = false;
        grid.PersistStateToUrl = false;
        await grid.Initialize(this.apiContext, this.sharedLocalizer, this.agentLocalizer, this.assetLocalizer, this.mapper);
        await grid.InitializeAssetColumns(this.apiContext, this.sharedLocalizer);

        var model = new SelectItemsFormVM
        {
            Grid = grid
        };
        return PartialView(model);
	}

    [HttpPost]
    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> Select(SelectItemsFormVM model)
    {
        // Deny access if the user doesn't have at least one agent-related permission
        if (!User.HasAnyWindowsAgentsPermission())
        {
            return Forbid();
        }

        if (!ModelState.IsValid)
        {
            return await JsonNotSucceedPartial("Select", model);
        }

        // The selected items are returned exactly as posted, with no further lookup or validation
        // beyond model state.
        return Json(new { success = true, items = model.SelectedItems });
    }

    /// <summary>
    /// A GET that changes data: it assigns every listed agent to the given configuration group,
    /// which may be null, in a single API command.
    /// </summary>
    [HttpGet]
    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> AssignConfiguration(List<Guid> agentIds, Guid? configurationGroupId)
    {
        // Deny access if the user doesn't have at least one agent-related permission
        if (!User.HasAnyWindowsAgentsPermission())
        {
            return Forbid();
        }

        var query = new WindowsAgentAssignConfigurationGroupCommand()
        {
            AgentIds = agentIds,
            ConfigurationGroupId = configurationGroupId
        };
        var apiResponse = await apiContext.WindowsAgent.AssignConfiguration(query);
        if (!apiResponse.IsSuccess)
        {
            await NotiffyClientAsync(apiResponse, true);
            return JsonNotSucced();
        }

        return JsonSucced();
    }

    [HttpGet]
    [AllowAnonymous]
    public async Task<IActionResult> GetAuthenticatorServersOnline(Guid? dralaDexId)
    {
        // A missing id is rejected with 400 before any API call; otherwise the response content is
        // wrapped as { data } without checking IsSuccess.
        if (!dralaDexId.HasValue)
        {
            return BadRequest();
        }

        var apiResponse = await apiContext.WindowsAgent.GetAuthenticatorServersOnline(dralaDexId.Value);
        return Json(new { data = apiResponse.Content });
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToLiquidateAsset)]
    public async Task<IActionResult> Liquidate([FromBody] Guid[] agentIds)
    {
        // Agents are liquidated one at a time, in array order, each with its own awaited command.
        // An empty array sends nothing and still returns 204.
        foreach (var agentId in agentIds)
        {
            await apiContext.WindowsAgent.LiquidateAgent(new LiquidateAgentCommand() { Id = agentId });
        }

        return NoContent();
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToEditCredentialsWindows)]
    public async Task<IActionResult> ChangeRegistrationStatus([FromBody] ChangeAgentRegistrationStatusCommand command)
    {
        // The posted command goes to the API unchanged; on failure the client is notified and the
        // action returns 400, on success 204.
        var apiResponse = await apiContext.WindowsAgent.ChangeRegistrationStatus(command);
        if (!apiResponse.IsSuccess)
        {
            await NotiffyClientAsync(apiResponse, true);
            return BadRequest();
        }

        return NoContent();
    }

    [HttpGet]
    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> SelectRemoteConnection(Guid agentId)
    {
        if (!User.HasAnyWindowsAgentsPermission())
        {
            return Forbid();
        }

        var apiResponse = await apiContext.AgentClient.GetRemoteConnectionList(agentId);
        // Each remote connection from the API becomes a RemoteConnectionVM, and the partial is
        // addressed by its full view path, not by the action name.
        var model = apiResponse.Content.Select(x => new RemoteConnectionVM(x)).ToList();
        return PartialView("~/Views/Partial/WindowsAgents/SelectRemoteConnectionView.cshtml", model);
    }

    [HttpGet]
    [AuthorizePolice(PermissionCode.FullAccessToCredentialsWindows)]
    public async Task<IActionResult> MZPRemoteConnection(int itmAgentId)
    {
        // Asks the Helix client for a connection id for the agent using the "MZPConnect" value;
        // the host part of the link comes from the Helix API URL setting.
        var connectionId = await apiContext.HelixClient.GetRemoteConnectionId(itmAgentId, "MZPConnect");
        var fqdn = await apiContext.Configuration.GetConfigurationValue(ConfigurationKey.HelixApiURL);

        string appLink;
        if (fqdn.Contains("https://"))
        {
            appLink = $"itms://{fqdn.Replace("/api", "").Replace("https://", "")}/{connectionId}";
        }
        else
        {
            appLink = $"itm://{fqdn.Replace("/api", "").Replace("http://", "")}/{connectionId}";
        }

        return Json(new { success = true, appLink = appLink });
    }

}
