/*
 * Exposes the rule action queue through the generic base alone. Because the route uses the
 * [controller] token, the URL segment is RuleActionQueue, and it would change with any rename of
 * the class.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.HelpDesk.RuleActionQueue.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleActionQueue.Queries;

namespace Pelbefen.Web.API.Controllers.HelpDesk
{
    [Authorize]
    [ApiController]
    [Route("api/HelpDesk/[controller]")]
    public class RuleActionQueueController : NewCRUDController<
        GetRuleActionQueueListQuery,
        GetRuleActionQueueQuery,
        CreateRuleActionQueueCommand,
        UpdateRuleActionQueueCommand,
        RemoveRuleActionQueueCommand>
    {
        public RuleActionQueueController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }
    }
}
