/*
 * Exposes database connection records over HTTP under api/settings, and only authenticated callers
 * may use it. The create, read, update and remove endpoints are inherited from NewCRUDController,
 * bound to the five request types named in the base type, and this class adds one list endpoint.
 * Every action sends its request object to the mediator and turns the handler's result into a
 * response with GetResult, so the controller itself never touches the data.
 */
namespace Pelbefen.Web.API.Controllers.Settings
{
    using AutoMapper;
    using MediatR;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Mvc;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Web.API.Controllers.Common;
    using Pelbefen.Web.DTO.Settings.DatabaseConnection.Commands;
    using Pelbefen.Web.DTO.Settings.DatabaseConnection.Queries;
    using System.Threading.Tasks;

    /// <summary>
    /// Controller for managing database connections.
    /// </summary>
    /// <param name="context">The DAO context.</param>
    /// <param name="mediator">The mediator service for handling requests.</param>
    /// <param name="mapper">The estate mapper service.</param>
    [Route("api/settings/[controller]")]
    [ApiController]
    [Authorize]
    public class DatabaseConnectionsController(
        DAOContext context,
        IMediator mediator,
        IMapper mapper) : NewCRUDController<
            GetDatabaseConnectionListQuery,
            GetDatabaseConnectionQuery,
            CreateDatabaseConnectionCommand,
            UpdateDatabaseConnectionCommand,
            RemoveDatabaseConnectionCommand>(context, mediator, mapper)
    {
        /// <summary>
        /// Gets all database connections for a list view.
        /// </summary>
        /// <param name="command">The query parameters.</param>
        /// <returns>The list of all database connections.</returns>
        [HttpGet("GetAllForList")]
        public async Task<IActionResult> GetAllForList([FromQuery] GetDatabaseConnectionListInlineListQuery command)
        {
            // The query is bound from the query string and is a different request type from the
            // base list query, so its own MediatR handler serves the list-view data.
            var result = await this._mediator.Send(command);
            return this.GetResult(result);
        }
    }
}
