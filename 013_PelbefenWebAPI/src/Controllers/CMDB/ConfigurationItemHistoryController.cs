/*
 * Gives read-only access to configuration item history. NewReadController takes only a list query
 * type and a single-item query type, and this class adds one inline list action. The [controller]
 * token makes the route api/CMDB/ConfigurationItemHistory.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemHistory.Queries;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.CMDB {
[Authorize]
[ApiController]
[Route("api/CMDB/[controller]")]
public class ConfigurationItemHistoryController : NewReadController<GetConfigurationItemHistoryListQuery, GetConfigurationItemHistoryQuery> {
    public ConfigurationItemHistoryController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper) { }

    /// <summary>
    /// Clients reach this action by its route name, not by its C# method name.
    /// </summary>
    [HttpGet("GetAllForConfigurationItemInline")]
    public virtual async Task<IActionResult> GetAllForIssueInline([FromQuery] GetConfigurationItemHistoryInlineListQuery command) {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }

}
}
