/*
 * Exposes HTTP endpoints under api/core/organizationpersons. The generic base receives the five
 * request types in its type arguments for its list, single-item, create, update and delete
 * actions, and this class adds lookup endpoints. Each added action binds query-string values into
 * a MediatR request, sends it through the inherited mediator and passes the handler's answer to
 * the inherited GetResult. Filtering and data access therefore happen in the handlers, not here.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Core.OrganizationPerson.Commands;
using Pelbefen.Web.DTO.Core.OrganizationPerson.Queries;

namespace Pelbefen.Web.API.Controllers.Core
{
    using AutoMapper;

    [Route("api/core/organizationpersons")]
    [ApiController]
    public class OrganizationPersonsController : NewCRUDController<GetOrganizationPersonsListQuery, GetOrganizationPersonQuery, CreateOrganizationPersonCommand, UpdateOrganizationPersonCommand, DeleteOrganizationPersonCommand>
    {
        /// <summary>
        /// The three dependencies are only forwarded to the base constructor; the actions below use
        /// the inherited _mediator.
        /// </summary>
        public OrganizationPersonsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

        /// <summary>
        /// The attribute route is appended to the controller route, so this answers GET
        /// api/core/organizationpersons/GetDistinctJobTitles. Query-string values are bound by name
        /// onto the request's properties.
        /// </summary>
        [HttpGet("GetDistinctJobTitles")]
        public virtual async Task<IActionResult> GetDistinctJobTitles([FromQuery] Pelbefen.Web.DTO.Core.OrganizationPerson.Queries.GetDistinctJobTitlesListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetDistinctDepartments")]
        public virtual async Task<IActionResult> GetDistinctDepartments([FromQuery] Pelbefen.Web.DTO.Core.OrganizationPerson.Queries.GetDistinctDepartmentsListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetDistinctLocations")]
        public virtual async Task<IActionResult> GetDistinctLocations([FromQuery] Pelbefen.Web.DTO.Core.OrganizationPerson.Queries.GetDistinctLocationsListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetDistinctCities")]
        public virtual async Task<IActionResult> GetDistinctCities([FromQuery] Pelbefen.Web.DTO.Core.OrganizationPerson.Queries.GetDistinctCitiesListQuery q)
        {
            var result = await _mediator.Send(q);
            return GetResult(result);
        }

        [HttpGet("GetDistinctCompanies")]
        public virtual async Task<IActionResult> GetDistinctCompanies([FromQuery] Pelbefen.Web.DTO.Core.OrganizationPerson.Queries.GetDistinctCompaniesListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetDistinctCostCenters")]
        public virtual async Task<IActionResult> GetDistinctCostCenters([FromQuery] Pelbefen.Web.DTO.Core.OrganizationPerson.Queries.GetDistinctCostCentersListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        /// <summary>
        /// The route name and the request type differ here: GetOrganizationPerson sends a chart
        /// query, not the single-item query type given to the base class.
        /// </summary>
        [HttpGet("GetOrganizationPerson")]
        public virtual async Task<IActionResult> GetOrganizationPerson([FromQuery] Pelbefen.Web.DTO.Core.OrganizationPerson.Queries.GetOrganizationPersonsChartQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }
    }
}
