/*
 * Exposes permission reads at api/core/permissions: only a list query type and a single-item query
 * type are supplied to the generic read base, and the class-level Authorize covers its actions.
 */
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.Permission.Queries;

namespace Pelbefen.Web.API.Controllers.Core
{
    using AutoMapper;

    [Route("api/core/permissions")]
    [ApiController]
    [Authorize]
    public class PermissionsController : NewReadController<GetPermissionsListQuery, GetPermissionQuery>
    {
        public PermissionsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }
    }
}
