/*
 * Serves Windows hardware scan records through the generic read base. It adds reads for mobile
 * device hardware, its SIM data and a Windows hardware scan protocol. Each action binds its query
 * from the URL, sends it through MediatR and returns the result through GetResult.
 */
using System;
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.CMDB.ScanWindows.Queries;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.API.Controllers.CMDB;


[ApiController]
[Route("api/cmdb/[controller]")]
public class ScanWindowsController : NewReadController<
    GetScanWindowsHardwareListQuery, // ListQuery
    GetScanWindowsHardwareQuery // GetQuery
>
{
    public ScanWindowsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
    {

    }

  

    /// <summary>
    /// The route says MobileAgent while the method name says MobileDevice. Clients call the route
    /// string, so the attribute text must stay stable, not the method name, and the same applies to
    /// the SIM action below.
    /// </summary>
    [HttpGet("GetMobileAgentHardwareScanList")]
    public virtual async Task<IActionResult> GetMobileDeviceHardware([FromQuery] GetScanMobileDeviceHardwareListQuery command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }

    [HttpGet("GetMobileAgentHardwareSIMScanList")]
    public virtual async Task<IActionResult> GetMobileDeviceHardwareSIM([FromQuery] GetScanMobileDeviceHardwareSIMListQuery command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }

    [HttpGet("GetScanWindowsHardwareProtocol")]
    public virtual async Task<IActionResult> GetScanWindowsHardwareProtocol([FromQuery] GetScanWindowsHardwareProtocolQuery q)
    {
        var result = await _mediator.Send(q);
        return GetResult(result);
    }
}
