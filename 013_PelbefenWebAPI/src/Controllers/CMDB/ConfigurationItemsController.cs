/*
 * Serves configuration items under api/cmdb/ConfigurationItems, and every route requires an
 * authenticated caller. The generic CRUD base supplies the standard list, get, create, update and
 * remove actions, and this class adds many specialised reads and a few writes. Every added action
 * only relays: it binds a request object, sends it through MediatR and returns the handler's
 * ICommandResult without changes. Reads return through GetResult and writes through CreateResult,
 * so response shaping is decided in those base helpers or in the handlers, not here.
 */
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.API.Controllers.CMDB
{
    [ApiController]
    [Route("api/cmdb/[controller]")]
    [Authorize]
    public class ConfigurationItemsController : NewCRUDController<
        GetConfigurationItemListQuery, // ListQuery
        GetConfigurationItemQuery, // GetQuery
        CreateConfigurationItemCommand, // CreateCommand
        UpdateConfigurationItemCommand, // UpdateCommand
        RemoveConfigurationItemCommand // RemoveCommand
    >
    {
        public ConfigurationItemsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }
        /// <summary>
        /// Get configuration item with base type (when type has basetype) - when not then without BaseType
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        [HttpGet("withbasetype")]
        public virtual async Task<IActionResult> GetWithBaseType([FromQuery] GetConfigurationItemWithBaseTypeQuery query)
        {
            ICommandResult r = await _mediator.Send(query);
            return GetResult(r);
        }
        /// <summary>
        /// Get Configuration Item item with schedule
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        [HttpGet("listSchedules")]
        public virtual async Task<IActionResult> GetListSchedules([FromQuery] GetConfigurationItemScheduleQuery query)
        {
            ICommandResult r = await _mediator.Send(query);
            return GetResult(r);
        }
        /// <summary>
        /// The whole list of config items for the list data source for charts and lookup components
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        [HttpGet("GetListData")]
        public virtual async Task<IActionResult> GetListData([FromQuery] GetConfigurationItemForListDataQuery command)
        {
            ICommandResult r = await _mediator.Send(command);
            return GetResult(r);
        }
        /// <summary>
        /// The whole list of config items for the grid inline source for charts and lookup components
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        [HttpGet("GetAllForGrid")]
        public virtual async Task<IActionResult> GetAllForGrid([FromQuery] GetConfigurationItemGridInlineListQuery command)
        {
            ICommandResult r = await _mediator.Send(command);
            return GetResult(r);
        }

        /// <summary>
        /// Lists items linked to a person. As in the actions around it, all filtering happens in
        /// the query's handler, because this action only binds query-string values and forwards
        /// them.
        /// </summary>
        [HttpGet("GetAllForPerson")]
        public virtual async Task<IActionResult> GetAllForPerson([FromQuery] GetConfigurationItemsForPersonListQuery command)
        {
            ICommandResult r = await _mediator.Send(command);
            return GetResult(r);
        }


        [HttpGet("GetAllForIssue")]
        public virtual async Task<IActionResult> GetAllForIssue([FromQuery] GetConfigurationItemsForIssueListQuery command)
        {
            ICommandResult r = await _mediator.Send(command);
            return GetResult(r);
        }
        [HttpGet("GetDiagramListData")]
        public virtual async Task<IActionResult> GetDiagramListData([FromQuery] GetConfigurationItemDiagramListDataQuery command)
        {
            ICommandResult r = await _mediator.Send(command);
            return GetResult(r);
        }
        /// <summary>
        /// Loading an item for editing uses its own query type, separate from the base get action.
        /// This means a change to one handler does not affect the other endpoint.
        /// </summary>
        [HttpGet("GetToEdit")]
        public virtual async Task<IActionResult> GetToEdit([FromQuery] GetConfigurationItemToEditQuery command)
        {
            ICommandResult r = await _mediator.Send(command);
            return GetResult(r);
        }
        /// <summary>
        /// The next four lookups share one shape: they bind the query from the URL, dispatch it and
        /// return the result through GetResult. Each handler decides what happens when nothing
        /// matches.
        /// </summary>
        [HttpGet("GetCITypeId")]
        public async Task<IActionResult> GetCITypeId(
        [FromQuery] GetConfigurationItemTypeIdQuery command)
        {
            ICommandResult d = await _mediator.Send(command);
            return GetResult(d);
        }
        [HttpGet("GetCITypeSystemCode")]
        public async Task<IActionResult> GetCITypeSystemCode(
        [FromQuery] GetConfigurationItemTypeSystemCodeQuery q)
        {
            ICommandResult d = await _mediator.Send(q);
            return GetResult(d);
        }
        [HttpGet("GetCITypeIconId")]
        public async Task<IActionResult> GetCITypeIconId(
       [FromQuery] GetConfigurationItemTypeIconIdQuery q)
        {
            ICommandResult d = await _mediator.Send(q);
            return GetResult(d);
        }
        [HttpGet("GetConfigurationItemId")]
        public async Task<IActionResult> GetConfigurationItemId(
       [FromQuery] GetConfigurationItemIdQuery command)
        {
            ICommandResult d = await _mediator.Send(command);
            return GetResult(d);
        }
        /// <summary>
        /// This is a POST, but the position command binds from the query string rather than the
        /// body, so clients must send its fields as URL parameters. Clients call the route segment
        /// SetCIPosition, not the method name, and the result goes through CreateResult like the
        /// other writes.
        /// </summary>
        [HttpPost("SetCIPosition")]
        public virtual async Task<IActionResult> SetConfigurationItemPosition([FromQuery] UpdateConfigurationItemPositionCommand command)
        {
            ICommandResult r = await _mediator.Send(command);
            return CreateResult(r);
        }
        /// <summary>
        /// Unlike SetCIPosition, the diagram data command is read from the JSON request body.
        /// Clients therefore send it as a payload, not as URL parameters.
        /// </summary>
        [HttpPost("UpdateCIDiagramData")]
        public async Task<IActionResult> UpdateCIDiagramData(
      [FromBody] UpdateConfigurationItemDiagramDataCommand command)
        {
            ICommandResult d = await _mediator.Send(command);
            return CreateResult(d);
        }

        /// <summary>
        /// The report query is named by its full namespace because it belongs to the report DTOs,
        /// not the CMDB types imported above. It binds from the query string and returns through
        /// GetResult.
        /// </summary>
        [HttpGet("GetReportData")]
        public async Task<IActionResult> GetReportData(
            [FromQuery] Pelbefen.Web.DTO.Reports.ReportData.Queries.GetCIReportDataQuery query)
        {
            ICommandResult result = await _mediator.Send(query);
            return GetResult(result);
        }
    }
}
