/*
 * Read-only lookup endpoints for dictionary values. The controller derives from BaseController
 * rather than a CRUD base, so it takes no mapper and exposes only the three GET actions declared
 * here, each open only to authenticated callers. Every action binds its query object from the
 * query string, sends it through the mediator to the handler for that query type, and returns
 * GetResult of the handler's result. Status codes and body shape are therefore decided in the
 * shared base and not here.
 */
namespace Pelbefen.Web.API.Controllers.Settings
{
    using MediatR;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Mvc;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Web.API.Controllers.Common;
    using Pelbefen.Web.DTO.Settings.DictionaryValue.Queries;
    using System.Threading.Tasks;

    /// <summary>
    /// API controller for managing Dictionary Values.
    /// </summary>
    /// <param name="context">The DAO context.</param>
    /// <param name="mediator">The mediator service for handling requests.</param>
    [Route("api/settings/[controller]")]
    [ApiController]
    [Authorize]
    public class DictionaryValuesController(
        DAOContext context,
        IMediator mediator) : BaseController(context, mediator)
    {
        /// <summary>
        /// Gets the dictionary value by system code.
        /// </summary>
        /// <param name="q">The query.</param>
        /// <returns>The <see cref="IActionResult"/>.</returns>
        [HttpGet("GetDictionaryValueBySystemCode")]
        public async Task<IActionResult> GetDictionaryValueBySystemCode([FromQuery] GetDictionaryValueBySystemCodeQuery q)
        {
            // Lookup by system code: the query type alone picks the MediatR handler that resolves
            // the value.
            var result = await this._mediator.Send(q);
            return this.GetResult(result);
        }

        /// <summary>
        /// Gets the dictionary value by Id.
        /// </summary>
        /// <param name="q">The query.</param>
        /// <returns>The <see cref="IActionResult"/>.</returns>
        [HttpGet("GetDictionaryValueById")]
        public async Task<IActionResult> GetDictionaryValueById([FromQuery] GetDictionaryValueByIdQuery q)
        {
            // Same flow keyed by id. Its own route name keeps it apart from the system-code
            // lookup, since both are plain GETs on this controller.
            var result = await this._mediator.Send(q);
            return this.GetResult(result);
        }

        /// <summary>
        /// Gets the dictionary values for a dictionary grid.
        /// </summary>
        /// <param name="q">The query.</param>
        /// <returns>An IActionResult containing the dictionary values for grid.</returns>
        [HttpGet("GetDictionaryValuesForGrid")]
        public async Task<IActionResult> GetDictionaryValuesForGrid([FromQuery] GetDictionaryValuesForGridQuery q)
        {
            // Grid variant. Any grid parameters carried by the query are read by its handler, and
            // the controller only relays them.
            var result = await this._mediator.Send(q);
            return this.GetResult(result);
        }
    }
}
