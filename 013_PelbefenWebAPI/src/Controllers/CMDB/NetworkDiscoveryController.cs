/*
 * Lists discovered network hosts through the generic read base, with the common BaseQuery type in
 * the get slot. It adds commands that start discovery and that change a host's device type or its
 * assigned SNMP and Windows credentials. Every action sends its request through MediatR and
 * returns the result with Ok.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.NetworkDiscovery.Commands;
using Pelbefen.Web.DTO.CMDB.NetworkDiscovery.Queries;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.CMDB;

[Route("api/cmdb/[controller]")]
[ApiController]
public class NetworkDiscoveryController : NewReadController<
    GetNetworkHostListQuery, // ListQuery
    Pelbefen.Web.DTO.Common.Queries.BaseQuery // GetQuery
>
{
    public NetworkDiscoveryController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
    {

    }
  
    /// <summary>
    /// Under [ApiController], these command parameters have no binding attribute, so they are read
    /// from the JSON request body. The handler's result is returned with Ok without any check, so a
    /// failure has to be expressed in that result or thrown by the handler.
    /// </summary>
    [HttpPost("discovernetworkhosts")]
    public async Task<IActionResult> PostDiscoverNetworkHosts(DiscoverNetworkHostsCommand command)
    {
        var result = await _mediator.Send(command);
        return Ok(result);
    }

    [HttpPatch("deviceType")]
    public async Task<IActionResult> UpdateDeviceType(UpdateNetworkDiscoveryDeviceTypeCommand command)
    {
        var result = await _mediator.Send(command);
        return Ok(result);
    }

    [HttpPatch("AssignSNMPCredentials")]
    public async Task<IActionResult> AssignSNMPCredentials(AssignSNMPCredentialsCommand command)
    {
        var result = await _mediator.Send(command);
        return Ok(result);
    }

    [HttpPatch("AssignWindowsCredentials")]
    public async Task<IActionResult> AssignWindowsCredentials(AssignWindowsCredentialsCommand command)
    {
        var result = await _mediator.Send(command);
        return Ok(result);
    }
}
