/*
 * Exposes HTTP endpoints for form definitions and their attributes, covering issue, document and
 * CI-relation-type forms. Reads and writes come in through routes under api/core/FormDefinitions,
 * plus the list and single-item reads inherited from the generic read base. Each action builds or
 * receives a MediatR request, sends it through the base class's mediator and passes the handler's
 * result to a base helper chosen by the kind of operation. The only state held here is the mapper,
 * which only the clone action uses; every other call goes through the mediator with no required
 * order between endpoints.
 */
using System;
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Core.FormDefinition.Commands;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using Pelbefen.Web.DTO.Core.FormAttribute.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueFormDefinition.Queries;
using Pelbefen.Web.DTO.CMDB.CIRelationTypeFormDefinition.Commands;
using Pelbefen.Web.DTO.Core.DocumentFormDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueFormDefinition.Commands;

namespace Pelbefen.Web.API.Controllers.Core
{
    /// <summary>
    /// The route is fixed text, not [controller], so renaming the class does not move these URLs.
    /// </summary>
    [Route("api/core/FormDefinitions")]
    [ApiController]
    [Authorize]
    public class FormDefinitionsController : NewReadController<GetFormDefinitionListQuery, GetFormDefinitionQuery>
    {
        /// <summary>
        /// Kept apart from the copy handed to the base constructor because Clone needs it to build
        /// its command.
        /// </summary>
        private readonly IMapper mapper;
        public FormDefinitionsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
            this.mapper = mapper;
        }

        [HttpPost("UpdateAttributes")]
        public virtual async Task<IActionResult> Create([FromBody]UpdateFormAttributesCommand command)
        {
            // Task.FromResult wraps the task returned by Send in an already finished task, so the
            // outer await only unwraps it and the inner await waits for the handler. The net
            // result equals awaiting Send directly, and the same pattern repeats in every action
            // below.
            var result = await await Task.FromResult(_mediator.Send(command));
            return CreateResult(result);
        }

        [HttpDelete("RemoveAttribute/{formAttributeId}")]
        public virtual async Task<IActionResult> RemoveAttribute(Guid formAttributeId)
        {
            // The id comes from the URL path, so a DELETE carries no body, and the command is
            // built here rather than bound from the request.
            var command = new RemoveFormAttributeCommand { FormAttributeId = formAttributeId };
            var result = await await Task.FromResult(_mediator.Send(command));
            return DeleteResult(result);
        }

        [HttpGet("GetIssueFormByFormDefinition")]
        public virtual async Task<IActionResult> GetIssueFormByFormDefinitionAsync([FromQuery] GetIssueFormDefinitionQuery command)
        {
            var result = await await Task.FromResult(_mediator.Send(command));
            return GetResult(result);
        }

        [HttpGet("GetAllIssueFormDefinition")]
        public virtual async Task<IActionResult> GetAllIssueFormDefinition([FromQuery] GetIssueFormDefinitionListQuery command)
        {
            var result = await await Task.FromResult(_mediator.Send(command));
            return GetResult(result);
        }

        [HttpGet("GetFormAttributeAlignmentType")]
        public virtual async Task<IActionResult> GetFormAttributeAlignmentType(Guid formDefinitionId)
        {
            // formDefinitionId has no binding attribute, so under [ApiController] a simple type
            // that is not in the route is read from the query string and copied into the query's
            // Id.
            GetFormAttributeAlignmentTypeQuery command = new GetFormAttributeAlignmentTypeQuery()
            {
                Id = formDefinitionId
            };
            var result = await await Task.FromResult(_mediator.Send(command));
            return GetResult(result);
        }
        [HttpGet("GetCIRelationFormDefinition")]
        public virtual async Task<IActionResult> GetCIRelationFormDefinition([FromQuery] GetCIRelationFormDefinitionListQuery command)
        {
            var result = await await Task.FromResult(_mediator.Send(command));
            return GetResult(result);
        }

        /// <summary>
        /// Several actions share the names Create and Update and differ only by parameter type;
        /// their route templates are what tell them apart, so each new overload needs its own
        /// distinct template.
        /// </summary>
        [HttpPost("CreateIssueFormDefinition")]
        public virtual async Task<IActionResult> Create([FromBody] CreateIssueFormDefinitionCommand command)
        {
            var result = await await Task.FromResult(_mediator.Send(command));
            return CreateResult(result);
        }

        [HttpPost("UpdateIssueFormDefinition")]
        public virtual async Task<IActionResult> Update([FromBody] UpdateIssueFormDefinitionCommand command)
        {
            var result = await await Task.FromResult(_mediator.Send(command));
            return UpdateResult(result);
        }

        [HttpDelete("RemoveIssueFormDefinition/{formDefinitionId}")]
        public virtual async Task<IActionResult> RemoveIssueFormDefinition(Guid formDefinitionId)
        {
            // Issue and CI-relation-type removal set Id, while document removal sets
            // FormDefinitionId, so check the command's property name before copying this pattern.
            var command = new RemoveIssueFormDefinitionCommand() { Id = formDefinitionId };
            var result = await await Task.FromResult(_mediator.Send(command));
            return DeleteResult(result);
        }

        [HttpGet("GetAllAssetCIFormDefinition")]
        public virtual async Task<IActionResult> GetAllAssetCIFormDefinition([FromQuery] GetAssetCIFormDefinitionListQuery command)
        {
            var result = await await Task.FromResult(_mediator.Send(command));
            return GetResult(result);
        }

        [HttpGet("GetAllProductFormDefinition")]
        public virtual async Task<IActionResult> GetAllProductFormDefinition([FromQuery] GetProductFormDefinitionListQuery command)
        {
            var result = await await Task.FromResult(_mediator.Send(command));
            return GetResult(result);
        }

        [HttpGet("GetAllDocumentFormDefinition")]
        public virtual async Task<IActionResult> GetAllDocumentFormDefinition([FromQuery] GetDocumentFormDefinitionListQuery command)
        {
            var result = await await Task.FromResult(_mediator.Send(command));
            return GetResult(result);
        }

        [HttpGet("GetForIssueCategorySystemCode")]
        public virtual async Task<IActionResult> GetForIssueCategorySystemCode([FromQuery] GetForIssueCategorySystemCodeListQuery command)
        {
            var result = await await Task.FromResult(_mediator.Send(command));
            return GetResult(result);
        }

        [HttpPost("CreateDocumentFormDefinition")]
        public virtual async Task<IActionResult> Create([FromBody] CreateDocumentFormDefinitionCommand command)
        {
            var result = await await Task.FromResult(_mediator.Send(command));
            return CreateResult(result);
        }

        [HttpPost("UpdateDocumentFormDefinition")]
        public virtual async Task<IActionResult> Update([FromBody] UpdateDocumentFormDefinitionCommand command)
        {
            var result = await await Task.FromResult(_mediator.Send(command));
            return UpdateResult(result);
        }

        [HttpDelete("RemoveDocumentFormDefinition/{formDefinitionId}")]
        public virtual async Task<IActionResult> Remove(Guid formDefinitionId)
        {
            // Unlike the other removals, this command names its key FormDefinitionId rather than
            // Id.
            var command = new RemoveDocumentFormDefinitionCommand() {FormDefinitionId= formDefinitionId };
            var result = await await Task.FromResult(_mediator.Send(command));
            return DeleteResult(result);
        }

        [HttpPost("CreateCIRelationTypeFormDefinition")]
        public virtual async Task<IActionResult> Create([FromBody] CreateCIRelationTypeFormDefinitionCommand command)
        {
            var result = await await Task.FromResult(_mediator.Send(command));
            return CreateResult(result);
        }

        [HttpPost("UpdateCIRelationTypeFormDefinition")]
        public virtual async Task<IActionResult> Update([FromBody] UpdateCIRelationTypeFormDefinitionCommand command)
        {
            var result = await await Task.FromResult(_mediator.Send(command));
            return UpdateResult(result);
        }

        [HttpDelete("RemoveCIRelationTypeFormDefinition/{formDefinitionId}")]
        public virtual async Task<IActionResult> RemoveCIRelationTypeFormDefinition(Guid formDefinitionId)
        {
            var command = new RemoveCIRelationTypeFormDefinitionCommand() { Id = formDefinitionId };
            var result = await await Task.FromResult(_mediator.Send(command));
            return DeleteResult(result);
        }
        /// <summary>
        /// The id of the object being cloned comes from the route, and the rest of the clone
        /// options come from the JSON body.
        /// </summary>
        [HttpPost("Clone/{id}")]
        public virtual async Task<IActionResult> Clone(Guid id, [FromBody] Pelbefen.Web.DTO.Common.Commands.CloneCommand dto)
        {
            // The body is mapped to a command of the same type, so the next line sets the id on
            // the mapped instance and not on the bound dto.
            var command = mapper.Map<Pelbefen.Web.DTO.Common.Commands.CloneCommand>(dto);
            // Set after mapping, so the route id always replaces any ClonedObjectId sent in the
            // body.
            command.ClonedObjectId = id;
            var result = await await Task.FromResult(_mediator.Send(command));
            // A clone is reported through UpdateResult, not CreateResult, so callers get the same
            // result shape as an update.
            return UpdateResult(result);
        }
    }
}
