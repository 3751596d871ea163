/*
 * Exposes agent conditional groups on api/core/AgentConditionalGroup through the generic CRUD
 * base, which is typed with the list, single, create, update and delete messages. The Authorize
 * attribute limits every action to signed-in callers.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Core.AgentConditionalGroup.Commands;
using Pelbefen.Web.DTO.Core.AgentConditionalGroup.Queries;

namespace Pelbefen.Web.API.Controllers.Core;
[Route("api/core/[controller]")]
[ApiController]
[Authorize]
public class AgentConditionalGroupController
    : NewCRUDController<GetAgentConditionalGroupListQuery, GetAgentConditionalGroupQuery, CreateAgentConditionalGroupCommand, UpdateAgentConditionalGroupCommand, DeleteAgentConditionalGroupCommand>
{
    public AgentConditionalGroupController(DAOContext context, MediatR.IMediator mediator, AutoMapper.IMapper mapper) :
        base(context, mediator, mapper)
    {
    }
}
