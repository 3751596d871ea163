/*
 * Offers read-only GET list and GET by id endpoints for task template definitions through
 * NewReadController. Each request is forwarded through MediatR.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Automation.Queries;

namespace Pelbefen.Web.API.Controllers.Automation;

[ApiController]
[Authorize]
[Route("api/Automation/TaskTemplateDefinitions")]
public class TaskTemplateDefinitionsController : NewReadController<GetTaskTemplateDefinitionListQuery, GetTaskTemplateDefinitionQuery>
{
    public TaskTemplateDefinitionsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
    {
    }
}
