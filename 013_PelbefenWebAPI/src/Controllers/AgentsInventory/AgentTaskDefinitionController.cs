/*
 * Exposes agent task definitions under api/AgentsInventory/AgentTaskDefinition, because the
 * [controller] token drops the Controller suffix. The class declares no actions of its own, so
 * every route comes from NewCRUDController, which is closed over the task definition request
 * types.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskDefinition.Commands;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskDefinition.Queries;

namespace Pelbefen.Web.API.Controllers.AgentsInventory
{
    [Route("api/AgentsInventory/[controller]")]
    [ApiController]
    public class AgentTaskDefinitionController : NewCRUDController<GetAgentTaskDefinitionListQuery, GetAgentTaskDefinitionQuery, CreateAgentTaskDefinitionCommand, UpdateAgentTaskDefinitionCommand, DeleteAgentTaskDefinitionCommand>
    {
        #region " Construction "

        /// <summary>
        /// Forwards the injected context, mediator and mapper unchanged to the base constructor.
        /// </summary>
        public AgentTaskDefinitionController(DAOContext context, IMediator mediator, IMapper mapper)
            : base(context, mediator, mapper)
        {
            // Ignore
        }

        #endregion
    }
}
