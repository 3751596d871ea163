/*
 * Manages network definitions through the inherited CRUD endpoints at the lowercase route
 * api/settings/networkdefinitions, and requires authentication. It adds a GetAllForList endpoint
 * for list views. Every action hands its request object to the mediator and wraps the handler's
 * result with GetResult.
 */
namespace Pelbefen.Web.API.Controllers.Settings
{
    using AutoMapper;
    using MediatR;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Mvc;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Web.API.Controllers.Common;
    using Pelbefen.Web.DTO.Settings.NetworkDefinition.Commands;
    using Pelbefen.Web.DTO.Settings.NetworkDefinition.Queries;
    using System.Threading.Tasks;

    /// <summary>
    /// API controller for managing network definitions.
    /// </summary>
    /// <param name="context">The DAO context.</param>
    /// <param name="mediator">The mediator service for handling requests.</param>
    /// <param name="mapper">The estate mapper service.</param>
    [Route("api/settings/networkdefinitions")]
    [ApiController]
    [Authorize]
    public class NetworkDefinitionsController(
        DAOContext context,
        IMediator mediator,
        IMapper mapper) : NewCRUDController<
            GetNetworkDefinitionsListQuery,
            GetNetworkDefinitionQuery,
            CreateNetworkDefinitionCommand,
            UpdateNetworkDefinitionCommand,
            DeleteNetworkDefinitionCommand>(context, mediator, mapper)
    {
        /// <summary>
        /// Gets all network definitions for a list view.
        /// </summary>
        /// <param name="command">The query parameters.</param>
        /// <returns>The list of all network definitions.</returns>
        [HttpGet("GetAllForList")]
        public async Task<IActionResult> GetAllForList([FromQuery] GetNetworkDefinitionsListInlineListQuery command)
        {
            // The inline list query comes from the query string and is a different type from the
            // base list query, so a separate handler serves list-view data.
            var result = await this._mediator.Send(command);
            return this.GetResult(result);
        }
    }
}
