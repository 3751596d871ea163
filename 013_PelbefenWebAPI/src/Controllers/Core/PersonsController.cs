/*
 * Exposes person endpoints under api/core/persons. Each action binds a request object from the
 * query string, body or route and sends it through MediatR, so the handlers hold the logic and the
 * controller only shapes the response. The generic base is given the list, get, create, update and
 * delete request types in its arguments; the actions here add lookups, assignments and list
 * variants. Most actions pass the handler result to the base helpers GetResult, CreateResult,
 * UpdateResult or DeleteResult, while a few return Json, StatusCode(200) or the raw value instead.
 * Actions use the mediator held by the base class, and none keeps state of its own.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.Person.Commands;
using Pelbefen.Web.DTO.CMDB.Person.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.Core.DocumentRelation.Commands;
using Pelbefen.Web.DTO.Core.Person.Commands;
using Pelbefen.Web.DTO.Core.Person.Queries;
using System;


namespace Pelbefen.Web.API.Controllers.Core
{
    /// <summary>
    /// Every action requires an authenticated caller through [Authorize]. [ApiController] makes
    /// complex parameters without a source attribute bind from the body, as in AssignAttachments.
    /// </summary>
    [Route("api/core/persons")]
    [ApiController]
    [Authorize]
    public class PersonsController : NewCRUDController<GetPersonsListQuery, GetPersonQuery, CreatePersonCommand, UpdatePersonCommand, DeletePersonCommand>
    {
        /// <summary>
        /// Dependencies go straight to the base, which holds the _mediator used by every action
        /// below; the context and mapper are not used in this class.
        /// </summary>
        public PersonsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

        [HttpGet("AllWithAbsences")]
        public async Task<IActionResult> GetAllWithAbsences([FromQuery] GetPersonsWithAbsencesListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        /// <summary>
        /// Serves the same persons-with-absences data as AllWithAbsences but through the
        /// inline-list query type, so the response shape is whatever that handler returns.
        /// </summary>
        [HttpGet("AllWithAbsencesForList")]
        public async Task<IActionResult> GetAllWithAbsencesForList([FromQuery] GetPersonsWithAbsencesListInlineListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpPut("UpdatePersonalPreferences")]
        public virtual async Task<IActionResult> UpdatePersonalPreferences([FromBody] UpdatePersonalPreferencesCommand command)
        {
            // The route carries no id, so which person is changed is decided by the command body
            // or its handler.
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }

        [HttpPatch("{id:guid}/Disabled")]
        public virtual async Task<IActionResult> UpdatePersonDisabled([FromRoute] Guid id, [FromBody] UpdatePersonDisabledCommand command)
        {
            // The route id overwrites any Id sent in the body, so PATCH
            // api/core/persons/{guid}/Disabled always targets the GUID in the URL; the guid
            // constraint stops non-GUID segments from matching this route.
            command.Id = id;
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }

        [HttpGet("GetListData")]
        public virtual async Task<IActionResult> GetListData([FromQuery] GetPersonForListDataQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetAllForGrid")]
        public virtual async Task<IActionResult> GetAllForGrid([FromQuery] GetPersonGridInlineListQuery q)
        {
            var result = await _mediator.Send(q);
            return GetResult(result);
        }

        [HttpGet("GetAllToDocument")]
        public async Task<IActionResult> GetAllToDocument([FromQuery] GetPersonsToDocumentListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetAllToOrganization")]
        public async Task<IActionResult> GetAllToOrganization([FromQuery] GetPersonToOrganizationListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetPersonsFromConditionalGroup")]
        public virtual async Task<IActionResult> GetPersonsFromConditionalGroup([FromQuery] GetPersonsFromConditionalGroupQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetAllAssignedAttachments")]
        public virtual async Task<IActionResult> GetAllAssignedAttachments([FromQuery] GetAllAssignedAttachmentsToPersonQuery q)
        {
            var result = await _mediator.Send(q);
            return GetResult(result);
        }

        [HttpGet("GetAllAssignableForJiraProject")]
        public virtual async Task<IActionResult> GetAllAssignableForJiraProject([FromQuery] GetAllAssignableForJiraProjectListQuery q)
        {
            var result = await _mediator.Send(q);
            return GetResult(result);
        }

        /// <summary>
        /// Route AssignDocuments reaches this action; the C# name Create plays no part in routing
        /// here.
        /// </summary>
        [HttpPost("AssignDocuments")]
        public virtual async Task<IActionResult> Create([FromBody] AssignDocumentsToPersonCommand command)
        {
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        [HttpPost("AssignOrganizationalStructure")]
        public virtual async Task<IActionResult> AssignOrganizationalStructure([FromBody] AssignOrganizationalStructureToPersonCommand command)
        {
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        [HttpPost("AssignLocationStructure")]
        public virtual async Task<IActionResult> AssignLocationStructure([FromBody] AssignLocationStructureToPersonCommand command)
        {
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        [HttpPost("ForceLogout")]
        public virtual async Task<IActionResult> ForceLogout([FromBody] PersonForceLogoutCommand command)
        {
            var result = await _mediator.Send(command);
            // Returns the handler result as JSON directly instead of through a base helper, so the
            // status and body come from Json and the result object alone.
            return Json(result);
        }

        /// <summary>
        /// Assigns multiple file attachments to the specified person.
        /// </summary>
        /// <param name="c">The AssignAttachmentsToPersonCommand containing the person ID and attachment IDs to assign.</param>
        /// <returns>Returns an action result indicating the result of the assignment operation.</returns>
        [HttpPost("AssignAttachments")]
        public virtual async Task<IActionResult> AssignAttachments(AssignAttachmentsToPersonCommand c)
        {
            var r = await _mediator.Send(c);
            return CreateResult(r);
        }


        [HttpGet("GetFirstPersonIdByContactId")]
        public async Task<ActionResult<Guid?>> GetFirstPersonIdByContactId([FromQuery] GetFirstPersonIdByContactIdQuery query)
        {
            var result = await _mediator.Send(query);
            // The value is returned as is through the implicit conversion to ActionResult<Guid?>,
            // with no helper applied, so a null Guid from the handler goes back as the action
            // value.
            return result;
        }

        [HttpGet("GetPersonIdByContactPhoneNumber")]
        public async Task<IActionResult> GetPersonIdByContactPhoneNumber([FromQuery] GetPersonIdByContactPhoneNumberQuery query)
        {
            var result = await _mediator.Send(query);
            return CreateResult(result);
        }

        [HttpGet("GetPersonIdByContactEmail")]
        public async Task<IActionResult> GetPersonIdByContactEmail([FromQuery] GetPersonIdByContactEmailQuery query)
        {
            var result = await _mediator.Send(query);
            return CreateResult(result);
        }

        /// <summary>
        /// This overload and the next share a name and differ only by query type; the route
        /// attributes decide which URL reaches each, so GetFirstPersonIdByLogin lands here.
        /// </summary>
        [HttpGet("GetFirstPersonIdByLogin")]
        public async Task<IActionResult> GetFirstPersonIdByMail([FromQuery] GetFirstPersonIdByLoginQuery q)
        {
            var result = await _mediator.Send(q);
            return GetResult(result);
        }


        [HttpGet("GetFirstPersonIdByMail")]
        public async Task<IActionResult> GetFirstPersonIdByMail([FromQuery] GetFirstPersonIdByMailQuery q)
        {
            var result = await _mediator.Send(q);
            return GetResult(result);
        }

        [HttpGet("GetPersonIdByConfigurationItemId")]
        public async Task<IActionResult> GetPersonIdByConfigurationItemId([FromQuery] GetPersonIdByConfigurationItemIdQuery q)
        {
            var result = await _mediator.Send(q);
            return GetResult(result);
        }

        [HttpGet("GetPersonIdByExternalKey")]
        public async Task<IActionResult> GetPersonIdByExternalKeyQuery([FromQuery] GetPersonIdByExternalKeyQuery q)
        {
            var result = await _mediator.Send(q);
            return GetResult(result);
        }

        /// <summary>
        /// Handles the organizational-structure lookup despite its C# name; it overloads the
        /// location lookup below and is told apart by its query type and route.
        /// </summary>
        [HttpGet("GetOrganizationalStructureId")]
        public async Task<IActionResult> GetLocationStructureId([FromQuery] GetPersonOrganizationalStructureIdQuery q)
        {
            var result = await _mediator.Send(q);
            return GetResult(result);
        }

        [HttpGet("GetLocationStructureId")]
        public async Task<IActionResult> GetLocationStructureId([FromQuery] GetPersonLocationStructureIdQuery q)
        {
            var result = await _mediator.Send(q);
            return GetResult(result);
        }

        [HttpGet("GetLocation")]
        public async Task<IActionResult> GetLocation([FromQuery] GetPersonLocationQuery q)
        {
            var result = await _mediator.Send(q);
            // Always answers 200 with whatever the handler returned, including null, rather than
            // letting a helper pick the status.
            return StatusCode(200, result);
        }

        [HttpGet("GetCostCenter")]
        public async Task<IActionResult> GetCostCenter([FromQuery] GetPersonCostCenterQuery q)
        {
            var result = await _mediator.Send(q);
            return StatusCode(200, result);
        }

        [HttpGet("GetPersonProtocolList")]
        public virtual async Task<IActionResult> GetPersonProtocolList([FromQuery] GetPersonProtocolListQuery q)
        {
            var result = await _mediator.Send(q);
            return GetResult(result);
        }

        [HttpGet("GetBasePersonProtocolList")]
        public virtual async Task<IActionResult> GetBasePersonProtocolList([FromQuery] GetBasePersonProtocolListQuery q)
        {
            var result = await _mediator.Send(q);
            return GetResult(result);
        }

        [HttpGet("GetPersonShortData")]
        public virtual async Task<IActionResult> GetPersonShortData([FromQuery] GetPersonShortDataQuery q)
        {
            var result = await _mediator.Send(q);
            return GetResult(result);
        }

        [HttpGet("Current")]
        public async Task<IActionResult> GetCurrentPerson([FromQuery] BaseQuery q)
        {
            // The person comes from the caller's LoginId claim, not from the query. If the claim
            // is missing, Guid.Parse gets null and throws, and a value that is not a GUID throws
            // FormatException.
            var userid = Guid.Parse(User.FindFirst("LoginId")?.Value);
            // Only With is copied from the incoming query, so the caller can set With but cannot
            // pick the person.
            var query = new GetCurrentPersonQuery(userid) { With = q.With };

            var result = await _mediator.Send(query);
            return GetResult(result);
        }


        /// <summary>
        /// Unlike the {id:guid} route above, these segments have no constraint, so any text matches
        /// the route and conversion to Guid is left to model binding.
        /// </summary>
        [HttpDelete("RemoveAttachmentAssignment/{personId}/{attachmentId}")]
        public virtual async Task<IActionResult> RemoveAttachmentAssignment(Guid personId, Guid attachmentId)
        {
            // The command is built from the two route values, so nothing is read from the request
            // body.
            var command = new RemoveAttachmentAssignmentToPersonCommand
            {
                PersonId = personId,
                FileAttachmentId = attachmentId
            };

            var result = await _mediator.Send(command);
            return DeleteResult(result);
        }
    }
}
