/*
 * Adds protocol endpoints under api/AssetManagement/ProtocolDefinitions to the create, read,
 * update and remove routes that NewCRUDController provides for protocol definitions. Every action
 * forwards a command or query to MediatR and converts the handler's response with a base-class
 * helper. Reads and generation use GetResult, file updates and creations use UpdateResult, and
 * removals use DeleteResult. Commands come from the JSON body and queries from the query string,
 * except RemoveProtocol, which builds its command from the path id.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using MediatR;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.Protocol.Queries;
using Pelbefen.Web.DTO.CMDB.Protocol.Commands;


namespace Pelbefen.Web.API.Controllers.AssetManagement
{
    /// <summary>
    /// Access needs an authenticated caller, and [ApiController] rejects invalid models with a 400
    /// before any action runs.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("api/AssetManagement/ProtocolDefinitions")]
    public class ProtocolDefinitionsController : NewCRUDController<GetProtocolDefinitionListQuery, GetProtocolDefinitionQuery, CreateProtocolDefinitionCommand, UpdateProtocolDefinitionCommand, RemoveProtocolDefinitionCommand>
    {
        public ProtocolDefinitionsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }
        [HttpPut("UpdateProtocolDefinitionFile/{id}")]
        public virtual async Task<IActionResult> UpdateProtocolDefinitionFile(Guid id, [FromBody] UpdateProtocolDefinitionFileCommand command)
        {
            var m = await _mediator.Send(command);

            return UpdateResult(m);
        }

        /// <summary>
        /// Creating a protocol and creating a protocol translation both answer through UpdateResult
        /// rather than a create-style helper.
        /// </summary>
        [HttpPost("CreateProtocol")]
        public virtual async Task<IActionResult> CreateProtocol(CreateProtocolCommmand command)
        {
            var m = await _mediator.Send(command);

            return UpdateResult(m);
        }

        [HttpPost("CreateProtocolTranslation")]
        public virtual async Task<IActionResult> CreateProtocolTranslation(CreateProtocolTranslationCommand command)
        {
            var m = await _mediator.Send(command);

            return UpdateResult(m);
        }
        /// <summary>
        /// The four list reads below differ only in query type. Each query binds from the query
        /// string, and its type picks the MediatR handler.
        /// </summary>
        [HttpGet("GetAllProtocols")]
        public virtual async Task<IActionResult> GetAllProtocols([FromQuery] GetProtocolListQuery q)
        {
            var c = await _mediator.Send(q);

            return GetResult(c);
        }
        [HttpGet("GetAllProtocolLanguages")]
        public virtual async Task<IActionResult> GetAllProtocolLanguages([FromQuery] GetProtocolLanguageListQuery q)
        {
            var c = await _mediator.Send(q);

            return GetResult(c);
        }

        [HttpGet("GetProtocolByFileId")]
        public virtual async Task<IActionResult> GetProtocolByFileId([FromQuery] GetProtocolByFileIdListQuery q)
        {
            var c = await _mediator.Send(q);

            return GetResult(c);
        }

        [HttpGet("GetAllUserPortalProtocols")]
        public virtual async Task<IActionResult> GetAllUserPortalProtocols([FromQuery] GetUserPortalProtocolListQuery q)
        {
            var c = await _mediator.Send(q);

            return GetResult(c);
        }

        [HttpDelete("RemoveProtocol/{id}")]
        public virtual async Task<IActionResult> RemoveProtocol(Guid id)
        {
            // The command is built here from the path id, so this DELETE carries no body.
            var c = new RemoveProtocolCommand { Id = id };
            var m = await _mediator.Send(c);

            return DeleteResult(m);
        }

        /// <summary>
        /// Unlike RemoveProtocol, the translation to remove is identified by the body command, so
        /// this is a POST, though its response still goes through DeleteResult.
        /// </summary>
        [HttpPost("RemoveProtocolTranslation")]
        public virtual async Task<IActionResult> RemoveProtocolTranslation(RemoveProtocolTranslationCommand command)
        {
            var m = await _mediator.Send(command);

            return DeleteResult(m);
        }
        /// <summary>
        /// Generate is a POST carrying a command, yet its result goes through GetResult like the
        /// reads.
        /// </summary>
        [HttpPost("Generate")]
        public virtual async Task<IActionResult> Generate(GenerateProtocolCommand command)
        {
            var m = await _mediator.Send(command);

            return GetResult(m);
        }

        /// <summary>
        /// The designer report is fetched by a query bound from the query string and returned
        /// through GetResult.
        /// </summary>
        [HttpGet("GetReportForDesigner")]
        public virtual async Task<IActionResult> GetReportForDesigner([FromQuery] GetProtocolReportForDesignerQuery q)
        {
            var c = await _mediator.Send(q);

            return GetResult(c);
        }
    }
}
