/*
 * Manages dictionary definitions through the inherited CRUD endpoints, routed under api/settings
 * and limited to authenticated callers at class level. Reading a single definition by id is
 * overridden only to add AllowAnonymous, which lifts the class-level Authorize rule for that
 * action while the work is handed unchanged to the base. A further endpoint finds a dictionary's
 * id from its system code. Both the inherited actions and the added one send a MediatR request and
 * shape the handler's result with GetResult.
 */
namespace Pelbefen.Web.API.Controllers.Settings
{
    using AutoMapper;
    using MediatR;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Mvc;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Web.API.Controllers.Common;
    using Pelbefen.Web.DTO.Settings.Dictionary.Commands;
    using Pelbefen.Web.DTO.Settings.Dictionary.Queries;
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// API controller for managing Dictionary Definitions.
    /// </summary>
    /// <param name="context">The DAO context.</param>
    /// <param name="mediator">The mediator service for handling requests.</param>
    /// <param name="mapper">The estate mapper service.</param>
    [Route("api/settings/[controller]")]
    [ApiController]
    [Authorize]
    public class DictionaryDefinitionsController(
        DAOContext context,
        IMediator mediator,
        IMapper mapper) : NewCRUDController<
            GetDictionaryDefinitionsListQuery,
            GetDictionaryDefinitionQuery,
            CreateDictionaryDefinitionCommand,
            UpdateDictionaryDefinitionCommand,
            DeleteDictionaryDefinitionCommand>(context, mediator, mapper)
    {
        /// <summary>
        /// Gets a Dictionary Definition.
        /// </summary>
        /// <param name="id">Dictionary Definition id.</param>
        /// <param name="command">The query.</param>
        /// <returns>The Dictionary Definition.</returns>
        [AllowAnonymous]
        public override Task<IActionResult> Get(
            Guid id,
            [FromQuery] GetDictionaryDefinitionQuery command)
        {
            // The same id and query are passed through to the base Get, so this action differs
            // from the inherited one only in its authorization rule.
            return base.Get(id, command);
        }

        /// <summary>
        /// Gets the dictionary id by system code.
        /// </summary>
        /// <param name="q">The query.</param>
        /// <returns>The <see cref="IActionResult"/>.</returns>
        [HttpGet("GetDictionaryIdBySystemCode")]
        public async Task<IActionResult> GetDictionaryIdBySystemCode([FromQuery] GetDictionaryIdBySystemCodeQuery q)
        {
            // base._mediator is the inherited field, the same instance as this._mediator. The
            // query comes from the query string, and GetResult converts the handler's result.
            var result = await base._mediator.Send(q);
            return this.GetResult(result);
        }
    }
}
