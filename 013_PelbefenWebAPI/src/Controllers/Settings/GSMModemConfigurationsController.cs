/*
 * Manages GSM modem configurations through the inherited CRUD endpoints, under the fixed route
 * api/settings/GsmModemConfigurations rather than the [controller] token, and only for
 * authenticated callers. A POST Test action sends its command to the mediator and returns the
 * response.
 */
namespace Pelbefen.Web.API.Controllers.Settings
{
    using AutoMapper;
    using MediatR;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Mvc;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Web.API.Controllers.Common;
    using Pelbefen.Web.DTO.Settings.GSMModemConfiguration.Commands;
    using Pelbefen.Web.DTO.Settings.GSMModemConfiguration.Queries;
    using System.Threading.Tasks;

    /// <summary>
    /// API controller for managing GSM modem configuration.
    /// </summary>
    /// <param name="context">The DAO context.</param>
    /// <param name="mediator">The mediator service for handling requests.</param>
    /// <param name="mapper">The estate mapper service.</param>
    [Route("api/settings/GsmModemConfigurations")]
    [ApiController]
    [Authorize]
    public class GSMModemConfigurationsController(
        DAOContext context,
        IMediator mediator,
        IMapper mapper) : NewCRUDController<
            GetGSMModemConfigurationsListQuery,
            GetGSMModemConfigurationQuery,
            CreateGSMModemConfigurationCommand,
            UpdateGSMModemConfigurationCommand,
            DeleteGSMModemConfigurationCommand>(context, mediator, mapper)
    {
        /// <summary>
        /// Tests this instance.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>True if the modem is accessible with stored settings.</returns>
        [HttpPost("Test")]
        public async Task<IActionResult> Test([FromBody] TestGSMModemConfigurationCommand command)
        {
            // The handler's response is wrapped in Ok instead of going through GetResult, as the
            // other test endpoints do. The HTTP status is therefore 200 whatever the handler
            // reports, and any failure must be read from the response body.
            var response = await this._mediator.Send(command);
            return this.Ok(response);
        }
    }
}
