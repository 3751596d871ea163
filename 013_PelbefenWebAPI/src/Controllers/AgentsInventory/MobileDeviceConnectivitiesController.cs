/*
 * Serves mobile device connectivity records. Reads come from the generic read base. The single
 * Create action accepts a POST body bound to UpdateMobileDeviceConnectivityCommand, sends it
 * through MediatR and replies via CreateResult.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.AgentsInventory.MobileDeviceConnectivity.Commands;
using Pelbefen.Web.DTO.AgentsInventory.MobileDeviceConnectivity.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.API.Controllers.AgentsInventory
{

    [Route("api/AgentsInventory/[controller]")]
    [ApiController]
    public class MobileDeviceConnectivitiesController : NewReadController<GetMobileDeviceConnectivityListQuery, GetMobileDeviceConnectivityQuery>
    {
        public MobileDeviceConnectivitiesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context: context, mediator: mediator, mapper)
        {
        }

        /// <summary>
        /// Declared virtual so a derived controller can override the write path while keeping the
        /// route.
        /// </summary>
        [HttpPost]
        public virtual async Task<IActionResult> Create([FromBody] UpdateMobileDeviceConnectivityCommand command)
        {
            ICommandResult m = await _mediator.Send(command);
            return CreateResult(m);
        }
    }
}
