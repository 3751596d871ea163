/*
 * Offers read-only access to event definitions at api/core/EventDefinitions. It derives from
 * NewReadController with only the list and single-item query types, so no create, update or delete
 * command is wired in.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Core.EventDefinition.Queries;

namespace Pelbefen.Web.API.Controllers.Core;

[Authorize]
[ApiController]
[Route("api/core/EventDefinitions")]
public class EventDefinitionsController(DAOContext context, IMediator mediator, IMapper mapper)
    : NewReadController<GetEventDefinitionListQuery, GetEventDefinitionQuery>(context, mediator, mapper);
