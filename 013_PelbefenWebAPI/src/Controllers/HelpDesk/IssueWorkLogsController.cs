/*
 * Serves issue work logs under api/HelpDesk/IssueWorkLogs. The generic base supplies the standard
 * endpoints, and eight actions are added for starting and stopping a work log and for report and
 * grid queries. Start and stop read their command from the request body; the other six read their
 * query from the query string. Every added action sends its request through MediatR and converts
 * the awaited ICommandResult with the inherited GetResult, and the class declares no fields of its
 * own.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Commands;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;

namespace Pelbefen.Web.API.Controllers.HelpDesk
{
    [Authorize]
    [ApiController]
	[Route("api/HelpDesk/IssueWorkLogs")]
    public class IssueWorkLogsController : NewCRUDController<GetIssueWorkLogListQuery, GetIssueWorkLogQuery, CreateIssueWorkLogCommand, UpdateIssueWorkLogCommand, RemoveIssueWorkLogCommand>
    {
        public IssueWorkLogsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

        /// <summary>
        /// Start and stop share the C# name SendBackup as overloads distinguished by command type.
        /// Clients reach this one with POST to StartWorkLog and the other with PUT to StopWorkLog.
        /// </summary>
        [HttpPost("StartWorkLog")]
        public async Task<IActionResult> SendBackup([FromBody] StartIssueWorkLogCommand command)
        {
            ICommandResult result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpPut("StopWorkLog")]
        public async Task<IActionResult> SendBackup([FromBody] StopIssueWorkLogCommand command)
        {
            ICommandResult result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetReportWorkTimeGroupedData")]
        public virtual async Task<IActionResult> GetReportWorkTimeGroupedData([FromQuery]GetReportWorkTimeGroupedDataListQuery command)
        {
            ICommandResult result = await _mediator.Send(command);
            return GetResult(result);
        }
        [HttpGet("GetReportWorkTimeByPersonInTimeData")]
        public virtual async Task<IActionResult> GetReportWorkTimeByPersonInTimeData([FromQuery]GetReportWorkTimeByPersonInTimeDataListQuery q)
        {
            ICommandResult result = await _mediator.Send(q);
            return GetResult(result);
        }
        [HttpGet("GetWorkTimeGroupedPerPersonPerWorkTypeData")]
        public virtual async Task<IActionResult> GetWorkTimeGroupedPerPersonPerWorkTypeData([FromQuery] GetWorkTimeGroupedPerPersonPerWorkTypeDataListQuery q)
        {
            ICommandResult result = await _mediator.Send(q);
            return GetResult(result);
        }
        [HttpGet("GetAssigneePersonWorkTimeData")]
        public virtual async Task<IActionResult> GetAssigneePersonWorkTimeData([FromQuery] GetIssueWorkTypeWorkTimeSummaryDataListQuery  q)
        {
            ICommandResult result = await _mediator.Send(q);
            return GetResult(result);
        }
        [HttpGet("GetWorkLogProtocolList")]
        public virtual async Task<IActionResult> GetWorkLogProtocolList([FromQuery] GetIssueWorkLogProtocolListQuery q)
        {
            ICommandResult result = await _mediator.Send(q);
            return GetResult(result);
        }
        /// <summary>
        /// Like the report actions above, it is virtual and takes all its input from the query
        /// string.
        /// </summary>
        [HttpGet("GetAllForGrid")]
        public virtual async Task<IActionResult> GetAllForGrid([FromQuery]GetIssueWorkLogGridInlineListQuery q)
        {
            ICommandResult result = await _mediator.Send(q);
            return GetResult(result);
        }
    }
}
