/*
 * Serves task scheduler definitions under api/core/taskSchedulerDefinitions, and every action
 * comes from the generic CRUD base. The five request types it closes over come from the CMDB DTO
 * namespace, although the route sits under core. Authorize admits only authenticated callers, and
 * ApiController answers invalid bound input with 400 before an action runs.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;


using Pelbefen.DataAccess.Core.Context;


using Pelbefen.Web.API.Controllers.Common;


using Pelbefen.Web.DTO.CMDB.TaskSchedulerDefinition.Queries;
using Pelbefen.Web.DTO.CMDB.TaskSchedulerDefinition.Commands;

using AutoMapper;
using MediatR;
using Pelbefen.Web.DTO.Common.Queries;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.API.Controllers.Core
{
    /// <summary>
    /// New CRUD controller for TaskSchedulerDefinitionController
    /// </summary>
    [Route("api/core/taskSchedulerDefinitions")]
    [ApiController]
    [Authorize]
    public class TaskSchedulerDefinitionController : NewCRUDController<GetTaskSchedulerDefinitionsListQuery, GetTaskSchedulerDefinitionQuery, CreateTaskSchedulerDefinitionCommand, UpdateTaskSchedulerDefinitionCommand, DeleteTaskSchedulerDefinitionCommand>
    {
        /// <summary>
        /// All three dependencies pass straight to the base constructor. Adding a dependency here
        /// means extending that base call too.
        /// </summary>
        public TaskSchedulerDefinitionController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }
    }

}
