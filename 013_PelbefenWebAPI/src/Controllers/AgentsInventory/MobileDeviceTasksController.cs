/*
 * Serves mobile device tasks under api/AgentsInventory/MobileDeviceTasks with no actions of its
 * own. Every endpoint is inherited from NewCRUDController, parameterised by the task list,
 * single-item, create, update and delete types. The constructor only forwards the database
 * context, mediator and mapper to the base class.
 */
using MediatR;

using Microsoft.AspNetCore.Mvc;

using System.ComponentModel.DataAnnotations;

using AutoMapper;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.API.Controllers.Common;

namespace Pelbefen.Web.API.Controllers.AgentsInventory
{
    [ApiController]
    [Route("api/AgentsInventory/[controller]")]
    public class MobileDeviceTasksController : NewCRUDController<
        GetMobileDeviceTaskListQuery, GetMobileDeviceTaskQuery,
        CreateMobileDeviceTaskCommand, UpdateMobileDeviceTaskCommand, DeleteMobileDeviceTaskCommand>
    {

        public MobileDeviceTasksController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {

        }

    }
}
