/*
 * Serves mobile device notifications. Reads come from the generic read base. The single Create
 * action binds a CreateMobileDeviceNotificationCommand from the POST body, sends it through
 * MediatR and replies via CreateResult.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.AgentsInventory.MobileDeviceNotification.Commands;
using Pelbefen.Web.DTO.AgentsInventory.MobileDeviceNotification.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.API.Controllers.AgentsInventory
{

    [Route("api/AgentsInventory/[controller]")]
    [ApiController]
    public class MobileDeviceNotificationsController : NewReadController<GetMobileDeviceNotificationListQuery, GetMobileDeviceNotificationQuery>
    {
        public MobileDeviceNotificationsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context: context, mediator: mediator, mapper)
        {
        }

        /// <summary>
        /// Has no route template, so it answers POST on the controller root. It is marked virtual
        /// so subclasses may replace it.
        /// </summary>
        [HttpPost]
        public virtual async Task<IActionResult> Create([FromBody] CreateMobileDeviceNotificationCommand command)
        {
            ICommandResult m = await _mediator.Send(command);
            return CreateResult(m);
        }
    }
}
