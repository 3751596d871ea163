/*
 * Gives read-only access to rule action types. The base is handed only a list query and a
 * single-item query, with no create, update or remove request types.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.HelpDesk.RuleActionType.Queries;

namespace Pelbefen.Web.API.Controllers.HelpDesk
{
    [Authorize]
    [ApiController]
    [Route("api/HelpDesk/RuleActionTypes")]
    public class RuleActionTypesController : NewReadController<
        GetRuleActionTypeListQuery,
        GetRuleActionTypeQuery>
    {
        public RuleActionTypesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }
    }
}
