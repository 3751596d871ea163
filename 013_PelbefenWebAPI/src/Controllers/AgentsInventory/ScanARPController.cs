/*
 * Gives read access to ARP scan data under api/AgentsInventory/ScanARP. List and single-item reads
 * come from NewReadController. Three extra GET actions bind a query object from the query string,
 * send it through the inherited mediator and return the outcome through GetResult; they keep no
 * state and call nothing else.
 */
using System;
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Queries;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.DataAccess.Core.Context;
using AutoMapper;
using System.Threading.Channels;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.AgentsInventory
{
    [ApiController]
    [Route("api/AgentsInventory/[controller]")]
    public class ScanARPController : NewReadController<GetScanArpListQuery, GetScanArpQuery>
    {
        public ScanARPController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

        /// <summary>
        /// Vulnerability data for ARP scans; filter values arrive as query string parameters bound
        /// onto the query.
        /// </summary>
        [HttpGet("GetScanArpVulnerabilities")]
        public async Task<IActionResult> GetScanArpVulnerabilities([FromQuery] GetScanArpVulnerabilityListQuery q)
        {
            var result = await _mediator.Send(q);
            return GetResult(result);
        }

        /// <summary>
        /// Returns ARP applications grouped as the query handler defines; only the query string
        /// shapes the request.
        /// </summary>
        [HttpGet("GetARPApplicationGroupedList")]
        public async Task<IActionResult> GetARPApplicationGroupedList([FromQuery] GetARPApplicationGroupedListQuery q)
        {
            var result = await _mediator.Send(q);
            return GetResult(result);
        }

        /// <summary>
        /// Like the grouped list above, but its query type groups by application together with
        /// version.
        /// </summary>
        [HttpGet("GetARPApplicationWithVersionGroupedList")]
        public async Task<IActionResult> GetARPApplicationWithVersionGroupedList([FromQuery] GetARPApplicationWithVersionGroupedListQuery q)
        {
            var result = await _mediator.Send(q);
            return GetResult(result);
        }
    }
}
