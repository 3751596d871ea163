/*
 * Routes organization requests under api/core/organizations to MediatR handlers. The generic base
 * handles basic CRUD, and the added actions cover lookups, directory synchronization, and
 * assigning or removing cost centers, SLA contracts and persons. Each action binds or builds one
 * request, awaits the mediator and picks a response helper. Reads use GetResult or CreateResult,
 * assignments use CreateResult and removals use DeleteResult, while two actions use neither
 * helper.
 */
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Core.OrganizationPerson.Commands;
using Pelbefen.Web.DTO.Core.Organization.Queries;
using Pelbefen.Web.DTO.Core.Organization.Commands;
using Pelbefen.Web.DTO.Core.OrganizationRelation.Commands;

namespace Pelbefen.Web.API.Controllers.Core
{
    using AutoMapper;

    [Route("api/core/organizations")]
    [ApiController]
    [Authorize]
    public class OrganizationsController : NewCRUDController<GetOrganizationsListQuery, GetOrganizationQuery, CreateOrganizationCommand, UpdateOrganizationCommand, DeleteOrganizationCommand>
    {
        public OrganizationsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

        /// <summary>
        /// Unlike the list endpoints further down, this read passes its result to CreateResult
        /// rather than GetResult.
        /// </summary>
        [HttpGet("GetOrganizationInformation")]
        public virtual async Task<IActionResult> GetOrganizationInformation([FromQuery] Pelbefen.Web.DTO.Core.Organization.Queries.GetOrganizationInformationQuery command)
        {
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }
        [HttpGet("GetByTypeCode")]
        public virtual async Task<IActionResult> GetByTypeCode([FromQuery] Pelbefen.Web.DTO.Core.Organization.Queries.GetOrganizationByTypeQuery command)
        {
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }
        /// <summary>
        /// The parameter has no binding attribute, and under ApiController a complex type is bound
        /// from the request body. Whatever the handler returns is ignored: once the awaited send
        /// completes, the response is a bare 200, and an exception from the handler propagates out
        /// of the action.
        /// </summary>
        [HttpPost("SynchronizeWithActiveDirectory")]
        public async Task<IActionResult> SynchronizeWithActiveDirectory(SynchronizeOrganizationWithActiveDirectoryCommand command)
        {
            await _mediator.Send(command);
            return Ok();
        }

        /// <summary>
        /// The method is named Create, but the URL comes from the attribute. This gives POST
        /// api/core/organizations/AssignCostCenters, with the command read from the JSON body.
        /// </summary>
        [HttpPost("AssignCostCenters")]
        public virtual async Task<IActionResult> Create([FromBody] Pelbefen.Web.DTO.Core.OrganizationRelation.Commands.AssignCostCentersToOrganizationCommand command)
        {
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        /// <summary>
        /// Both Guids come from the path, e.g. DELETE
        /// api/core/organizations/RemoveCostCenterAssignment/{organizationId}/{costCenterId}, and
        /// the command is assembled from them rather than bound from a body. Under ApiController, a
        /// segment that doesn't parse as a Guid gives a model-binding error and an automatic 400
        /// before any handler runs.
        /// </summary>
        [HttpDelete("RemoveCostCenterAssignment/{organizationId}/{costCenterId}")]
        public virtual async Task<IActionResult> RemoveCostCenterAssignment(Guid organizationId, Guid costCenterId)
        {
            var command = new Pelbefen.Web.DTO.Core.OrganizationRelation.Commands.RemoveAssignmentCostCenterToOrganizationCommand
            {
                OrganizationId = organizationId,
                CostCenterId = costCenterId
            };
            var result = await _mediator.Send(command);
            return DeleteResult(result);
        }

        [HttpPost("AssignSLAContracts")]
        public virtual async Task<IActionResult> AssignSLAContracts([FromBody] Pelbefen.Web.DTO.Core.OrganizationRelation.Commands.AssignSLAContractsToOrganizationCommand command)
        {
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        /// <summary>
        /// This mirrors the cost-center removal: the two path segments fill OrganizationId and
        /// SLAContractId, and the outcome goes through DeleteResult.
        /// </summary>
        [HttpDelete("RemoveSLAContractAssignment/{organizationId}/{slaContractId}")]
        public virtual async Task<IActionResult> RemoveSLAContractAssignment(Guid organizationId, Guid slaContractId)
        {
            var command = new Pelbefen.Web.DTO.Core.OrganizationRelation.Commands.RemoveAssignmentSLAContractToOrganizationCommand
            {
                OrganizationId = organizationId,
                SLAContractId = slaContractId
            };
            var result = await _mediator.Send(command);
            return DeleteResult(result);
        }
        [HttpGet("GetOrganizationBillingResultList")]
        public virtual async Task<IActionResult> GetOrganizationBillingResultList([FromQuery] GetOrganizationBillingResultListQuery q)
        {
            var result = await _mediator.Send(q);
            return CreateResult(result);
        }
        [HttpGet("GetAllForList")]
        public async Task<IActionResult> GetAllForList([FromQuery] Pelbefen.Web.DTO.Core.Organization.Queries.GetOrganizationsListInLineListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }
        [HttpGet("GetAllForGrid")]
        public async Task<IActionResult> GetAllForGrid([FromQuery] Pelbefen.Web.DTO.Core.Organization.Queries.GetOrganizationsGridInLineListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetAllWithOrganizationalStructure")]
        public async Task<IActionResult> GetAllWithOrganizationalStructure([FromQuery] Pelbefen.Web.DTO.Core.Organization.Queries.GetOrganizationsWithOrganizationalStructureListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetAllWithLocationStructure")]
        public async Task<IActionResult> GetAllWithLocationStructure([FromQuery] Pelbefen.Web.DTO.Core.Organization.Queries.GetOrganizationsWithLocationStructureListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        /// <summary>
        /// The handler's value is returned as is. It converts implicitly to
        /// ActionResult&lt;bool&gt;, so it bypasses GetResult and is written directly as the
        /// response body.
        /// </summary>
        [HttpGet("GetExistsOrganizationWithId")]
        public async Task<ActionResult<bool>> GetExistsOrganizationWithId([FromQuery] Pelbefen.Web.DTO.Core.Organization.Queries.GetExistsOrganizationWithIdQuery q)
        {
            var result = await _mediator.Send(q);
            return result;
        }

        [HttpGet("GetOrganizationIdByExternalKey")]
        public async Task<IActionResult> GetOrganizationIdByExternalKey([FromQuery] Pelbefen.Web.DTO.Core.Organization.Queries.GetOrganizationIdByExternalKeyQuery q)
        {
            var result = await _mediator.Send(q);
            return GetResult(result);
        }
        /// <summary>
        /// The command type comes from the OrganizationPerson namespace, and like the other
        /// assignment actions its result goes through CreateResult.
        /// </summary>
        [HttpPost("AssignPersons")]
        public virtual async Task<IActionResult> AssignPersons([FromBody] AssignPersonsToOrganizationCommand command)
        {
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        [HttpGet("GetOurOrganizationLogoFileResourceId")]
        public async Task<IActionResult> GetOurOrganizationLogoFileResourceId([FromQuery] GetOurOrganizationLogoFileResourceIdQuery command)
        {
            var result = await _mediator.Send(command);

            return CreateResult(result);
        }

        /// <summary>
        /// The query object is filled from the query string, so its inputs travel in the URL rather
        /// than in a body.
        /// </summary>
        [HttpGet("GetOrganizationNamesByIds")]
        public async Task<IActionResult> GetOrganizationNamesByIds([FromQuery] GetOrganizationNamesByIdsQuery query)
        {
            var result = await _mediator.Send(query);
            return CreateResult(result);
        }
    }
}
