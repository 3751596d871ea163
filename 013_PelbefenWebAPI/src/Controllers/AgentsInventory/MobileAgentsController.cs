/*
 * Handles mobile agents. The generic CRUD base covers the agent record, and the extra routes
 * update device settings, accept backups and data transfers, and return aggregated transfer data,
 * related-object counts and connectivity state. Every added action except SendDataTransfer
 * forwards one bound request through MediatR and hands the ICommandResult to GetResult. As a
 * result, even the PUT and POST routes use the read-style result helper.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.Commands;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceDataTransfer.Commands;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceDataTransfer.Queries;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.Queries;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.API.Controllers.AgentsInventory
{
    [ApiController]
    [Route("api/AgentsInventory/[controller]")]
    public class MobileAgentsController : NewCRUDController<
        GetAgentListQuery,
        GetAgentQuery,
        CreateAgentCommand,
        UpdateAgentCommand,
        DeleteAgentCommand>
    {
        public MobileAgentsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

        /// <summary>
        /// PUT routes here bind the whole command from the JSON body; nothing is taken from the
        /// route.
        /// </summary>
        [HttpPut("UpdateFCMToken")]
        public async Task<IActionResult> UpdateFCMToken([FromBody] UpdateMobileDeviceFCMTokenCommand command)
        {
            ICommandResult m = await _mediator.Send(command);
            return GetResult(m);
        }

        [HttpPut("UpdateWiFiSSID")]
        public async Task<IActionResult> UpdateWiFiSSID([FromBody] UpdateMobileDeviceWiFiSSIDCommand command)
        {
            ICommandResult m = await _mediator.Send(command);
            return GetResult(m);
        }

        [HttpPost("SendBackup")]
        public async Task<IActionResult> SendBackup([FromBody] CreateMobileDeviceBackupCommand command)
        {
            ICommandResult m = await _mediator.Send(command);
            return GetResult(m);
        }

        /// <summary>
        /// This handler yields a bool instead of an ICommandResult, so the action maps it itself:
        /// true gives an empty 200, and false gives a bare 500 with no detail for the client.
        /// </summary>
        [HttpPut("SendDataTransfer")]
        public async Task<IActionResult> SendDataTransfer([FromBody] CreateMobileDeviceDataTransferCommand command)
        {
            bool m = await _mediator.Send(command);
            if (m)
            {
                return Ok();
            }
            return StatusCode(500);
        }



        /// <summary>
        /// The read endpoints below bind from the query string, each with its own query type, so
        /// none of these GETs reads a body.
        /// </summary>
        [HttpGet("GetAggregatedMobileDeviceTransferData")]
        public async Task<IActionResult> GetAggregatedMobileDeviceTransferData([FromQuery] GetAggregatedMobileDeviceTransferDataQuery command)
        {
            ICommandResult m = await _mediator.Send(command);
            return GetResult(m);
        }

        [HttpGet("GetMobileAgentRelatedObjectsCount")]
        public async Task<IActionResult> GetMobileAgentRelatedObjectsCount([FromQuery] GetMobileAgentRelatedObjectsCountQuery query)
        {
            ICommandResult m = await _mediator.Send(query);
            return GetResult(m);
        }

        [HttpGet("GetMobileAgentConnectivityState")]
        public async Task<IActionResult> GetMobileAgentConnectivityState([FromQuery] GetMobileAgentConnectivityStateQuery query)
        {
            ICommandResult m = await _mediator.Send(query);
            return GetResult(m);
        }

    }
}
