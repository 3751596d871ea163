using AutoMapper;
using Kendo.Mvc.Extensions;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLADefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLADefinition.Queries;

namespace Pelbefen.Web.API.Controllers.HelpDesk
{
    /// <summary>
    /// Controller for SLADefinition management.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("api/HelpDesk/SLADefinitions")]
    public class SLADefinitionsController : NewCRUDController<
            GetSLADefinitionListQuery,
            GetSLADefinitionQuery,
            CreateSLADefinitionCommand,
            UpdateSLADefinitionCommand,
            RemoveSLADefinitionCommand>
    {
        /// <summary>
        /// Initializes a new instance of the SLADefinitionsController class.
        /// </summary>
        public SLADefinitionsController(DAOContext context, IMediator mediator, IMapper mapper)
            : base(context, mediator, mapper) { }

        /// <summary>
        /// Sends the bulk toggle command and returns its result.
        /// </summary>
        [HttpPost("BulkToggle")]
        public async Task<IActionResult> BulkToggle(SLADefinitionBulkToggleCommand c)
        {
            // The command goes to whichever MediatR handler is registered for
            // SLADefinitionBulkToggleCommand; this action adds no checks of its own beyond the
            // class-level authorization. The base class's UpdateResult turns the handler's
            // ICommandResult into the HTTP response, so success and failure reporting for the bulk
            // switch follows the same rules as the inherited create, update and remove actions.
            ICommandResult result;
            ICommandResult tResult;

            // Send the command
            tResult = await _mediator.Send(
                c
            );

            // Store the result
            result = tResult;

            // Update the result
            return UpdateResult(result);
        }
    }
}
