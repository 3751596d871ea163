/*
 * Serves organization-type records at api/core/organizationtypes through the generic CRUD base and
 * adds one lookup that sends a query from the Organization namespace through MediatR. The
 * class-level Authorize covers the added action as well as the ones declared here.
 */
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Core.OrganizationType.Commands;
using Pelbefen.Web.DTO.Core.OrganizationType.Queries;

namespace Pelbefen.Web.API.Controllers.Core
{
    using AutoMapper;

    [Route("api/core/organizationtypes")]
    [ApiController]
    [Authorize]
    public class OrganizationTypesController : NewCRUDController<GetOrganizationTypesListQuery, GetOrganizationTypeQuery, CreateOrganizationTypeCommand, UpdateOrganizationTypeCommand, DeleteOrganizationTypeCommand>
    {
        public OrganizationTypesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }
        /// <summary>
        /// Answers GET api/core/organizationtypes/GetOrganizationTypeId, and the handler's result
        /// goes through GetResult.
        /// </summary>
        [HttpGet("GetOrganizationTypeId")]
        public async Task<IActionResult> GetOrganizationTypeId([FromQuery] Pelbefen.Web.DTO.Core.Organization.Queries.GetOrganizationTypeIdQuery query)
        {
            var result = await _mediator.Send(query);
            return GetResult(result);
        }
    }
}
