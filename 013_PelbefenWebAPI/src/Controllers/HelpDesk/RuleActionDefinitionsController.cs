/*
 * Serves rule action definitions through the inherited generic actions, typed by the five request
 * types given to the base. It adds a grid listing that uses a separate inline-list query.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition.Queries;

namespace Pelbefen.Web.API.Controllers.HelpDesk
{
    [Authorize]
    [ApiController]
    [Route("api/HelpDesk/RuleActionDefinitions")]
    public class RuleActionDefinitionsController : NewCRUDController<
        GetRuleActionDefinitionListQuery,
        GetRuleActionDefinitionQuery,
        CreateRuleActionDefinitionCommand,
        UpdateRuleActionDefinitionCommand,
        RemoveRuleActionDefinitionCommand>
    {
        public RuleActionDefinitionsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

        /// <summary>
        /// The query is bound from the query string and sent unchanged to MediatR, so only its
        /// handler decides what the grid receives.
        /// </summary>
        [HttpGet("GetAllForGrid")]
        public async Task<IActionResult> GetAllForGrid([FromQuery] GetRuleActionDefinitionInlineListQuery q)
        {
            var commandResult = await _mediator.Send(q);

            return GetResult(commandResult);
        }
    }
}
