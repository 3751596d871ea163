/*
 * Manages conditions attached to form definitions under api/core/FormDefinitionConditions. Reads
 * come from the generic read base. Creation and update are split by what the condition targets:
 * issue category, issue type, issue status, CI relation type, CI type, or a single CI. Each target
 * has its own command type, so MediatR dispatches it to a matching handler. Creates are POSTs,
 * updates are PUTs with an id segment in the path, and one DELETE removes a condition by id. Every
 * action sends exactly one command and converts the response through an inherited Create, Update
 * or Delete result helper.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using MediatR;
using AutoMapper;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition.Commands;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition.Queries;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.Core
{
    [ApiController]
    [Route("api/core/FormDefinitionConditions")]
    [Authorize]
    public class FormDefinitionConditionsController : NewReadController<GetFormDefinitionConditionListQuery, GetFormDefinitionConditionQuery>
    {
        public FormDefinitionConditionsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

        /// <summary>
        /// The create actions differ only in command type, and the route names the target kind. For
        /// example, POST .../CreateIssueTypeCondition takes a CreateIssueTypeFormConditionCommand
        /// body.
        /// </summary>
        [HttpPost]
        [Route("CreateIssueCategoryCondition")]
        public virtual async Task<IActionResult> CreateIssueCategoryCondition([FromBody] CreateIssueCategoryFormConditionCommand command)
        {
            var response = await _mediator.Send(command);
            return CreateResult(response);
        }

        [HttpPost]
        [Route("CreateIssueTypeCondition")]
        public virtual async Task<IActionResult> CreateIssueTypeCondition([FromBody] CreateIssueTypeFormConditionCommand command)
        {
            var response = await _mediator.Send(command);
            return CreateResult(response);
        }

        [HttpPost]
        [Route("CreateIssueStatusCondition")]
        public virtual async Task<IActionResult> CreateIssueStatusCondition([FromBody] CreateIssueStatusFormConditionCommand command)
        {
            var response = await _mediator.Send(command);
            return CreateResult(response);
        }

        [HttpPost]
        [Route("CreateCIRelationTypeCondition")]
        public virtual async Task<IActionResult> CreateCIRelationTypeCondition([FromBody] CreateCIRelationTypeFormConditionCommand command)
        {
            var response = await _mediator.Send(command);
            return CreateResult(response);
        }

        [HttpPost]
        [Route("CreateCITypeCondition")]
        public virtual async Task<IActionResult> CreateCITypeCondition([FromBody] CreateCITypeFormConditionCommand command)
        {
            var response = await _mediator.Send(command);
            return CreateResult(response);
        }

        /// <summary>
        /// The route segment is CreateCIFCondition, while the command type is
        /// CreateCIFormConditionCommand. Clients must call the route exactly as spelled.
        /// </summary>
        [HttpPost]
        [Route("CreateCIFCondition")]
        public virtual async Task<IActionResult> CreateCIFCondition([FromBody] CreateCIFormConditionCommand command)
        {
            var response = await _mediator.Send(command);
            return CreateResult(response);
        }

        /// <summary>
        /// A path id that is not a valid Guid fails model binding, and [ApiController] answers that
        /// with 400 before any command is sent. The command itself is taken whole from the JSON
        /// body.
        /// </summary>
        [HttpPut]
        [Route("UpdateIssueCategoryCondition/{id}")]
        public virtual async Task<IActionResult> UpdateIssueCategoryCondition(System.Guid id, [FromBody] UpdateIssueCategoryFormConditionCommand command)
        {
            var response = await _mediator.Send(command);
            return UpdateResult(response);
        }

        [HttpPut]
        [Route("UpdateIssueTypeCondition/{id}")]
        public virtual async Task<IActionResult> UpdateIssueTypeCondition(System.Guid id, [FromBody] UpdateIssueTypeFormConditionCommand command)
        {
            var response = await _mediator.Send(command);
            return UpdateResult(response);
        }

        [HttpPut]
        [Route("UpdateIssueStatusCondition/{id}")]
        public virtual async Task<IActionResult> UpdateIssueStatusCondition(System.Guid id, [FromBody] UpdateIssueStatusFormConditionCommand command)
        {
            var response = await _mediator.Send(command);
            return UpdateResult(response);
        }

        [HttpPut]
        [Route("UpdateCIRelationTypeCondition/{id}")]
        public virtual async Task<IActionResult> UpdateCIRelationTypeCondition(System.Guid id, [FromBody] UpdateCIRelationTypeFormConditionCommand command)
        {
            var response = await _mediator.Send(command);
            return UpdateResult(response);
        }

        [HttpPut]
        [Route("UpdateCITypeCondition/{id}")]
        public virtual async Task<IActionResult> UpdateCITypeCondition(System.Guid id, [FromBody] UpdateCITypeFormConditionCommand command)
        {
            var response = await _mediator.Send(command);
            return UpdateResult(response);
        }

        /// <summary>
        /// The CI update route is UpdateCICondition, so it does not mirror the CreateCIFCondition
        /// create route. Clients need both spellings.
        /// </summary>
        [HttpPut]
        [Route("UpdateCICondition/{id}")]
        public virtual async Task<IActionResult> UpdateCICondition(System.Guid id, [FromBody] UpdateCIFormConditionCommand command)
        {
            var response = await _mediator.Send(command);
            return UpdateResult(response);
        }

        /// <summary>
        /// The bare {id} route under DELETE serves conditions of every target kind.
        /// RemoveFormDefinitionConditionCommand carries only the id, and there is no per-kind
        /// delete action.
        /// </summary>
        [HttpDelete]
        [Route("{id}")]
        public virtual async Task<IActionResult> Delete(System.Guid id)
        {
            var command = new RemoveFormDefinitionConditionCommand
            {
                Id = id
            };

            var response = await _mediator.Send(command);
            return DeleteResult(response);
        }
    }
}
