/*
 * Serves agent inventory routes under api/AgentsInventory/Agents, next to whatever the generic
 * base exposes for the agent list, single-agent, create, update and delete request types. Each
 * action takes a request object bound from the query string, body or route and sends it through
 * _mediator. MediatR dispatches it to the one handler registered for that request type, and the
 * action turns the reply into an HTTP response. Most replies go through the base GetResult. Kiosk
 * removal uses DeleteResult, and the Android ping and inventory actions build a fixed 200 reply
 * themselves. The controller keeps no state of its own.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.AgentsInventory
{
    [Route("api/AgentsInventory/[controller]")]
    [ApiController]
    public class AgentsController : NewCRUDController<GetAgentListQuery, GetAgentQuery, CreateAgentCommand, UpdateAgentCommand, DeleteAgentCommand>
    {
        #region " Construction "

        /// <summary>
        /// _mediator, used by every action below, is not declared here; it comes from the base
        /// after these dependencies are forwarded.
        /// </summary>
        public AgentsController(DAOContext context, IMediator mediator, IMapper mapper)
            : base(context, mediator, mapper)
        {
            // Ignore
        }

        #endregion

        #region " Actions "

        /// <summary>
        /// Returns the First found Agent for a device
        /// </summary>
        [HttpGet("GetFirstAgent")]
        public virtual async Task<IActionResult> GetFirstAgent([FromQuery] GetAgentQuery query)
        {
            // GetAgentQuery is also the base's single-item query type. MediatR resolves one
            // handler per request type, so GET api/AgentsInventory/Agents/GetFirstAgent runs that
            // same handler through a separate route.
            var commandResult = await _mediator.Send(query);

            return GetResult(commandResult);
        }

        #region "Return Query List"

        /// <summary>
        /// [FromQuery] fills the query object's properties from the query string. Under
        /// [ApiController], a value that cannot convert to its property type gets a 400 from the
        /// framework before this method runs.
        /// </summary>
        [HttpGet("GetAndroidAgentList")]
        public virtual async Task<IActionResult> GetAndroidAgentList([FromQuery] GetAndroidAgentListQuery command)
        {
            var commandResult = await _mediator.Send(command);

            return GetResult(commandResult);
        }
        /// <summary>
        /// Returns a list of Agents which are General Windows Agents
        /// </summary>
        [HttpGet("GetWindowsAgentList")]
        public async Task<IActionResult> GetWindowsAgentList([FromQuery] GetWindowsAgentListQuery command)
        {
            // Each list route has its own request type, so each reaches its own handler; the
            // action only routes the bound query and wraps the reply.
            var commandResult = await _mediator.Send(command);

            return GetResult(commandResult);
        }

        /// <summary>
        /// Returns a list of Agents which are General Windows Agents
        /// </summary>
        [HttpGet("GetAllWindowsAgentForList")]
        public async Task<IActionResult> GetAllWindowsAgentForList([FromQuery] GetWindowsAgentListInlineListQuery command)
        {
            // Unlike most neighbouring actions, this one and GetWindowsAgentList are not virtual,
            // so a derived controller cannot override them.
            var commandResult = await _mediator.Send(command);

            return GetResult(commandResult);
        }

        /// <summary>
        /// Returns a list of Windows Agents for an inline grid
        /// </summary>
        [HttpGet("GetWindowsAgentGridInlineList")]
        public async Task<IActionResult> GetWindowsAgentGridInlineList([FromQuery] GetWindowsAgentGridInlineListQuery command)
        {
            var commandResult = await _mediator.Send(command);

            return GetResult(commandResult);
        }

        #endregion

        #region "Android Commands"

        /// <summary>
        /// Ping and inventory skip GetResult. Whatever the handler returns becomes the payload of a
        /// PingResult&lt;Guid?&gt;, and the status is 200 whenever the handler returns without
        /// throwing.
        /// </summary>
        [HttpPut("AndroidPing")]
        public virtual async Task<IActionResult> AndroidPing([FromBody] AndroidAgentPingCommand command)
        {
            var result = await _mediator.Send(command);

            return StatusCode(200, new PingResult<Guid?>(result));
        }

        [HttpPut("AndroidInventory")]
        public virtual async Task<IActionResult> AndroidInventory([FromBody] AndroidAgentInventoryCommand command)
        {
            var result = await _mediator.Send(command);

            // Inventory reports share the ping reply shape, so clients of both routes read the
            // same PingResult<Guid?> body.
            return StatusCode(200, new PingResult<Guid?>(result));
        }

        /// <summary>
        /// From here the mobile actions read their payload from the JSON body, per [FromBody], and
        /// answer through GetResult like the query routes.
        /// </summary>
        [HttpPut("SendMobileDeviceLocation")]
        public virtual async Task<IActionResult> SendMobileDeviceLocation([FromBody] MobileAgentLocationCommand command)
        {
            var commandResult = await _mediator.Send(command);

            return GetResult(commandResult);
        }

        [HttpPut("SendMobileDeviceSoftwareScan")]
        public virtual async Task<IActionResult> SendMobileDeviceSoftwareScan([FromBody] MobileAgentSoftwareScanCommand command)
        {
            var commandResult = await _mediator.Send(command);

            return GetResult(commandResult);
        }

        [HttpPut("SendMobileDeviceFileScan")]
        public virtual async Task<IActionResult> SendMobileDeviceFileScan([FromBody] MobileDeviceFileScanCommand command)
        {
            // The as cast yields null instead of throwing when the handler's reply is not a
            // CommandResult, and that null is what GetResult then receives.
            var commandResult = await _mediator.Send(command) as CommandResult;

            return GetResult(commandResult);
        }

        [HttpPut("SendMobileDeviceHardwareScan")]
        public virtual async Task<IActionResult> SendMobileDeviceHardwareScan([FromBody] MobileAgentHardwareScanCommand command)
        {
            var commandResult = await _mediator.Send(command);

            return GetResult(commandResult);
        }

        /// <summary>
        /// This route uses POST, not PUT like the neighbouring scans. The command type is written
        /// with its namespace because no using directive imports it; DTO resolves through the
        /// enclosing Pelbefen.Web namespace to Pelbefen.Web.DTO.
        /// </summary>
        [HttpPost("SendMobileDeviceHardwareSIMScan")]
        public virtual async Task<IActionResult> SendMobileDeviceHardwareSIMScan([FromBody] DTO.AgentsInventory.MobileDeviceHardwareSIM.Commands.MobileDeviceHardwareSIMScanCommand command)
        {
            var commandResult = await _mediator.Send(command);

            return GetResult(commandResult);
        }

        [HttpPut("UpdateMobileDeviceConnectivity")]
        public virtual async Task<IActionResult> UpdateMobileDeviceConnectivity([FromBody] DTO.AgentsInventory.MobileDeviceConnectivity.Commands.UpdateMobileDeviceConnectivityCommand command)
        {
            var commandResult = await _mediator.Send(command);

            return GetResult(commandResult);
        }

        /// <summary>
        /// Battery state goes through a create command on POST, while connectivity above uses an
        /// update command on PUT.
        /// </summary>
        [HttpPost("CreateMobileDeviceBatteryState")]
        public virtual async Task<IActionResult> CreateMobileDeviceBatteryState([FromBody] DTO.AgentsInventory.MobileDeviceBatteryState.Commands.CreateMobileDeviceBatteryStateCommand command)
        {
            var commandResult = await _mediator.Send(command);

            return GetResult(commandResult);
        }

        #endregion

        /// <summary>
        /// The route segment GetReportData, not the method name GetAgentReportData, forms the URL.
        /// The query type comes from the reports DTO namespace but is served here.
        /// </summary>
        [HttpGet("GetReportData")]
        public virtual async Task<IActionResult> GetAgentReportData([FromQuery] DTO.Reports.ReportData.Queries.GetAgentReportDataListQuery command)
        {
            var commandResult = await _mediator.Send(command);

            return GetResult(commandResult);
        }

        [HttpGet("GetAgentTypes")]
        public virtual async Task<IActionResult> GetAgentTypes([FromQuery] GetAgentTypeListQuery command)
        {
            var commandResult = await _mediator.Send(command);

            return GetResult(commandResult);
        }

        /// <summary>
        /// Notifications, file scans and backups each have their own list query, so the mobile data
        /// that was sent in above is read back through separate GET routes.
        /// </summary>
        [HttpGet("GetMobileDeviceNotificationList")]
        public virtual async Task<IActionResult> GetMobileDeviceNotificationList([FromQuery] DTO.AgentsInventory.MobileDeviceNotification.Queries.GetMobileDeviceNotificationListQuery query)
        {
            var commandResult = await _mediator.Send(query);

            return GetResult(commandResult);
        }

        [HttpGet("GetMobileDeviceFileScanList")]
        public virtual async Task<IActionResult> GetMobileDeviceFileScanList([FromQuery] GetMobileDeviceFileScanListQuery command)
        {
            var commandResult = await _mediator.Send(command);

            return GetResult(commandResult);
        }

        [HttpGet("GetMobileDeviceBackupList")]
        public virtual async Task<IActionResult> GetMobileDeviceBackupList([FromQuery] GetMobileDeviceBackupListQuery command)
        {
            var commandResult = await _mediator.Send(command);

            return GetResult(commandResult);
        }

        /// <summary>
        /// Gets list of all remote connections from an agent
        /// </summary>
        [HttpGet("GetRemoteConnectionList")]
        public virtual async Task<IActionResult> GetRemoteConnectionList([FromQuery] GetAgentRemoteConnectionsListQuery command)
        {
            var commandResult = await _mediator.Send(command);

            return GetResult(commandResult);
        }

        /// <summary>
        /// Gets list of remote operations related to an agent
        /// </summary>
        [HttpGet("GetRemoteOperationList")]
        public virtual async Task<IActionResult> GetRemoteOperationList([FromQuery] GetAgentRemoteOperationsListQuery command)
        {
            var commandResult = await _mediator.Send(command);

            return GetResult(commandResult);
        }

        /// <summary>
        /// The version and TeamViewer id lookups are not virtual and only return what their query
        /// handlers produce.
        /// </summary>
        [HttpGet("GetAgentVersion")]
        public async Task<IActionResult> GetAgentVersion([FromQuery] GetAgentVersionQuery query)
        {
            var commandResult = await _mediator.Send(query);

            return GetResult(commandResult);
        }

        [HttpGet("GetAgentTeamViewerId")]
        public async Task<IActionResult> GetAgentTeamViewerId([FromQuery] DTO.AgentsInventory.Queries.GetAgentTeamViewerIdQuery query)
        {
            var commandResult = await _mediator.Send(query);

            return GetResult(commandResult);
        }

        /// <summary>
        /// Assigning a person takes the agent and person data in the POST body and leaves all
        /// checks to the command handler.
        /// </summary>
        [HttpPost("AssignPerson")]
        public virtual async Task<IActionResult> AssignPerson([FromBody] AssignPersonToAgentCommand command)
        {
            var commandResult = await _mediator.Send(command);

            return GetResult(commandResult);
        }

        /// <summary>
        /// agentId and profileId come from the path, as in DELETE
        /// api/AgentsInventory/Agents/SendKioskDisabled/{agentId}/{profileId}. A segment that does
        /// not parse as a Guid fails model binding, and [ApiController] answers 400.
        /// </summary>
        [HttpDelete("SendKioskDisabled/{agentId}/{profileId}")]
        public virtual async Task<IActionResult> SendKioskDisabled(Guid agentId, Guid profileId)
        {
            // No request object is bound here, so the two route values are copied into a
            // RemoveKioskCommand before dispatch.
            var command = new RemoveKioskCommand()
            {
                AgentId = agentId,
                ProfileId = profileId
            };

            var commandResult = await _mediator.Send(command);
            // DeleteResult rather than GetResult shapes the reply, matching the DELETE verb of
            // this route.
            return DeleteResult(commandResult);
        }

        /// <summary>
        /// Install and uninstall reports are separate commands with separate handlers, both sent
        /// with PUT and answered through GetResult.
        /// </summary>
        [HttpPut("SendAppInstalled")]
        public virtual async Task<IActionResult> SendAppInstalled([FromBody] SendAppInstalledCommand command)
        {
            var commandResult = await _mediator.Send(command);

            return GetResult(commandResult);
        }

        [HttpPut("SendAppUninstalled")]
        public virtual async Task<IActionResult> SendAppUninstalled([FromBody] SendAppUninstalledCommand command)
        {
            var commandResult = await _mediator.Send(command);

            return GetResult(commandResult);
        }

        #endregion
    }
}
