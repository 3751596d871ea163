/*
 * Provides location structure endpoints under api/core/LocationStructures. Generic list, get,
 * create, update and delete come from the CRUD base; the last type argument makes delete send
 * RemoveLocationStructureCommand. The controller adds four GET actions for parent structures tied
 * to an organization, child structures, structure types and a grid list. Each binds its query from
 * the query string, sends it through MediatR and returns the handler result through GetResult.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Core.LocationStructure.Commands;
using Pelbefen.Web.DTO.Core.LocationStructure.Queries;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.Core
{
    [ApiController]
    [Route("api/core/LocationStructures")]
    [Authorize]
    public class LocationStructuresController : NewCRUDController<GetLocationStructureListQuery, GetLocationStructureQuery,
        CreateLocationStructureCommand, UpdateLocationStructureCommand, RemoveLocationStructureCommand>
    {
        public LocationStructuresController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

        [HttpGet("GetParentRelatedWithOrganization")]
        public async Task<IActionResult> GetParentRelatedWithOrganization([FromQuery] GetParentLocationStructureRelatedToOrganizationListQuery command)
        {
            // The outer await only unwraps the task already finished by Task.FromResult; the inner
            // await waits for the handler's result.
            var result = await await Task.FromResult(_mediator.Send(command));
            return GetResult(result);
        }

        [HttpGet("GetAllChild")]
        public async Task<IActionResult> GetAllChild([FromQuery] GetChildLocationStructureListQuery command)
        {
            var result = await await Task.FromResult(_mediator.Send(command));
            return GetResult(result);
        }

        /// <summary>
        /// Only this action is virtual among the four added here, so it alone can be overridden by
        /// a derived controller.
        /// </summary>
        [HttpGet("GetLocationStructureType")]
        public virtual async Task<IActionResult> GetLocationStructureType([FromQuery] GetLocationStructureTypesListQuery command)
        {
            var result = await await Task.FromResult(_mediator.Send(command));
            return GetResult(result);
        }

        /// <summary>
        /// Binds its own grid list query, which is separate from the base list query, so changes to
        /// the generic list endpoint do not reach this route.
        /// </summary>
        [HttpGet("GetAllForGrid")]
        public async Task<IActionResult> GetAllForGrid([FromQuery] GetLocationStructureGridInLineListQuery command)
        {
            var result = await await Task.FromResult(_mediator.Send(command));
            return GetResult(result);
        }
    }
}
