/*
 * Manages mailbox configurations through the inherited CRUD endpoints at
 * api/settings/mailboxConfigurations, for authenticated callers only. A POST Test action checks a
 * configuration by passing its body to the mediator and converting the handler's command result
 * with GetResult, the same way the base list and CRUD actions do.
 */
namespace Pelbefen.Web.API.Controllers.Settings
{
    using AutoMapper;
    using MediatR;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Mvc;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Utilities;
    using Pelbefen.Web.API.Controllers.Common;
    using Pelbefen.Web.DTO.Settings.MailboxConfiguration.Commands;
    using Pelbefen.Web.DTO.Settings.MailboxConfiguration.Queries;
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// API controller for managing mailbox configuration.
    /// </summary>
    /// <param name="context">The DAO context.</param>
    /// <param name="mediator">The mediator service for handling requests.</param>
    /// <param name="mapper">The estate mapper service.</param>
    [Route("api/settings/mailboxConfigurations")]
    [ApiController]
    [Authorize]
    public class MailboxConfigurationsController(
        DAOContext context,
        IMediator mediator,
        IMapper mapper) : NewCRUDController<
            GetMailboxConfigurationsListQuery,
            GetMailboxConfigurationQuery,
            CreateMailboxConfigurationCommand,
            UpdateMailboxConfigurationCommand,
            DeleteMailboxConfigurationCommand>(context, mediator, mapper)
    {
        /// <summary>
        /// Tests if the host can be reached.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>Response of execution.</returns>
        [HttpPost("Test")]
        public async Task<IActionResult> Test([FromBody] TestMailboxConfigurationCommand command)
        {
            // All test work happens in the handler registered for TestMailboxConfigurationCommand.
            // The controller adds no error handling of its own, so exceptions propagate to the
            // ASP.NET Core pipeline.
            var commandResult = await this._mediator.Send(command);
            return this.GetResult(commandResult);
        }
    }
}
