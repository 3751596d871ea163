/*
 * Registers relation-type endpoints under api/cmdb/cirelationtypes for authenticated callers. It
 * adds no actions, so every route comes from the inherited base, which gets the list, single-item,
 * create, update and delete request types as generic arguments.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.CIRelationType.Commands;
using Pelbefen.Web.DTO.CMDB.CIRelationType.Queries;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.API.Controllers;
[Route("api/cmdb/cirelationtypes")]
[ApiController]
[Authorize]
public class CIRelationTypesController : NewCRUDController<GetCIRelationTypesListQuery, GetCIRelationTypeQuery, CreateCIRelationTypeCommand, UpdateCIRelationTypeCommand, DeleteCIRelationTypeCommand>
{
    public CIRelationTypesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
    {
    }
}
