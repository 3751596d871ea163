/*
 * Declares the authenticated api/core/DeputyManagers endpoints by plugging the deputy manager
 * list, get, create, update and delete request types into NewCRUDController. The empty class body
 * means every action is inherited.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.DeputyManager.Commands;
using Pelbefen.Web.DTO.CMDB.DeputyManager.Queries;

namespace Pelbefen.Web.API.Controllers.Core;

[Route("api/core/DeputyManagers")]
[Authorize]
[ApiController]
public class DeputyManagersController(DAOContext context, IMediator mediator, IMapper mapper)
    : NewCRUDController<GetDeputyManagersListQuery, GetDeputyManagerQuery, CreateDeputyManagerCommand,
        UpdateDeputyManagerCommand, DeleteDeputyManagerCommand>(context, mediator, mapper)
{
}
