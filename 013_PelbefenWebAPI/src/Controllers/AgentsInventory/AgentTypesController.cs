/*
 * Exposes agent types read-only. The controller only forwards its constructor arguments, and all
 * of its endpoints come from the generic read base, keyed by GetAgentTypeListQuery and
 * GetAgentTypeQuery.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.API.Controllers.AgentsInventory
{

    [Route("api/AgentsInventory/[controller]")]
    [ApiController]
    public class AgentTypesController : NewReadController<GetAgentTypeListQuery, GetAgentTypeQuery>
    {
        public AgentTypesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context: context, mediator: mediator, mapper)
        {
        }
    }
}
