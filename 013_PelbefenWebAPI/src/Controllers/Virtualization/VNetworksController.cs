/*
 * Offers read access to virtual networks under api/Virtualization/VNetworks through the generic
 * NewReadController, typed with a list query and a single-item query. It adds one lookup by
 * identification key.
 */
namespace Pelbefen.Web.API.Controllers.Virtualization
{
    using AutoMapper;
    using MediatR;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Mvc;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Web.API.Controllers.Common;
    using Pelbefen.Web.DTO.Virtualization.Queries;

    using System.Threading.Tasks;
   
    [Route("api/Virtualization/VNetworks")]
    [ApiController]
    [Authorize]
    public class VNetworksController : NewReadController<GetVNetworkListQuery,GetVNetworkQuery>
    {
        public VNetworksController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

        /// <summary>
        /// The method is virtual so a subclass can override it. The query-bound request goes
        /// through MediatR, and GetResult shapes the response.
        /// </summary>
        [HttpGet("GetVNetworkByIdentificationKey")]
        public virtual async Task<IActionResult> Get([FromQuery] GetVNetworkByIdentificationKeyQuery q)
        {
            var result = await _mediator.Send(q);

            return GetResult(result);
        }        
    }
}
