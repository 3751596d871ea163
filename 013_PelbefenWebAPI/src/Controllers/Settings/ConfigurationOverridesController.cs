/*
 * Reads and updates configuration overrides under api/settings/ConfigurationOverrides for
 * authenticated callers. Unlike the CRUD controllers, it derives from BaseController and declares
 * just two actions. A PUT takes an update command from the request body, and a GET binds a list
 * query from the query string. Each sends its request through MediatR and lets the inherited
 * GetResult turn the handler's result into the HTTP response.
 */
namespace Pelbefen.Web.API.Controllers.Settings
{
    using AutoMapper;
    using MediatR;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Mvc;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Web.API.Controllers.Common;
    using Pelbefen.Web.DTO.Settings.ConfigurationOverrides.Commands;
    using Pelbefen.Web.DTO.Settings.ConfigurationOverrides.Queries;

    [Route("api/settings/[controller]")]
    [ApiController]
    [Authorize]
    public class ConfigurationOverridesController : BaseController
    {
        private readonly IMediator mediator;

        public ConfigurationOverridesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator)
        {
            this.mediator = mediator;
        }

        [HttpPut]
        public async Task<IActionResult> Update([FromBody] UpdateConfigurationOverrideCommand query)
        {

            var result = await this.mediator.Send(query);

            return GetResult(result);
        }


        [HttpGet]
        public async Task<IActionResult> GetConfigurationKeyValueList([FromQuery] GetConfigurationOverrideListQuery query)
        {

            var result = await _mediator.Send(query);

            return GetResult(result);
        }

    }
}
