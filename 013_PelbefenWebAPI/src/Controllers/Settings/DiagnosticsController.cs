/*
 * Offers one diagnostic POST endpoint that sends a sanitize-test command straight to the mediator
 * and returns the handler's command result as the body. It derives directly from ControllerBase
 * and carries no Authorize attribute.
 */
namespace Pelbefen.Web.API.Controllers.Settings
{
    using MediatR;
    using Microsoft.AspNetCore.Mvc;
    using Pelbefen.Web.DTO.Settings.Diagnostics.Commands;
    using System.Threading.Tasks;

    /// <summary>
    /// API controller for diagnostics.
    /// </summary>
    /// <param name="mediator">The mediator service for handling requests.</param>
    [Route("api/settings/[controller]")]
    [ApiController]
    public class DiagnosticsController(
        IMediator mediator) : ControllerBase
    {
        private readonly IMediator mediator = mediator;

        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <returns>The command result.</returns>
        [HttpPost("SanitizeTest")]
        public async Task<DTO.Common.Commands.ICommandResult> SanitizeTest([FromBody] SanitizeActionFilterTestCommand command)
        {
            // The result is returned as a typed object rather than through GetResult, so ASP.NET
            // Core serializes it with a 200 status.
            var result = await mediator.Send(command);
            return result;
        }
    }
}
