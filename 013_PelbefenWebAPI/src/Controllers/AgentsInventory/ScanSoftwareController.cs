/*
 * Gives read access to software scans under api/AgentsInventory/ScanSoftware. Listing and
 * single-item reads are inherited from NewReadController. Three more actions send a bound query
 * through the mediator and return its result through GetResult: two bind from the query string and
 * one from the body.
 */
using System.Threading.Tasks;
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Queries;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.DataAccess.Core.Context;
using AutoMapper;
using System.Security.Claims;
using Pelbefen.Web.DTO.AgentsInventory.Queries;

namespace Pelbefen.Web.API.Controllers.AgentsInventory
{
    [ApiController]
    [Route("api/AgentsInventory/[controller]")]
    public class ScanSoftwareController : NewReadController<GetSoftwareScanListQuery, GetSoftwareScanQuery>
    {
        public ScanSoftwareController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

        /// <summary>
        /// Clients reach this through the GetMobileAgentAppScan route; the method name is not part
        /// of the URL, and the query sent is GetScanMobileDeviceAppListQuery.
        /// </summary>
        [HttpGet("GetMobileAgentAppScan")]
        public virtual async Task<IActionResult> GetMobileDeviceHardware([FromQuery] GetScanMobileDeviceAppListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        /// <summary>
        /// Sends the unique ARP list query, bound from the query string.
        /// </summary>
        [HttpGet("GetUniqueArps")]
        public virtual async Task<IActionResult> GetUniqueArps([FromQuery] GetUniqueARPListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }


        /// <summary>
        /// Unlike the other reads here, this query comes from a JSON body via POST, yet its result
        /// is still shaped by GetResult.
        /// </summary>
        [HttpPost("GetSoftwareScanNames")]
        public async Task<IActionResult> GetSoftwareScanNames([FromBody] GetSoftwareScanNamesQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }
    }
}
