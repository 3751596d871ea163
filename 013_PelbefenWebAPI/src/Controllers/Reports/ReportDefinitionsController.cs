/*
 * Serves report definitions at api/Reports/ReportDefinitions to authenticated callers. Deletion
 * goes through RemoveReportDefinitionCommand, and four extra actions forward bound request objects
 * to MediatR. The GET reports reply through the base GetResult, while the two POST actions reply
 * through CreateResult.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.Reports.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;
using Pelbefen.Web.DTO.Reports.ReportDefinition.Commands;
using Pelbefen.Web.DTO.Reports.ReportDefinition.Queries;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.Reports
{
  [Authorize]
  [ApiController]
  [Route("api/Reports/ReportDefinitions")]
  public class ReportDefinitionsController : NewCRUDController<GetReportDefinitionListQuery, GetReportDefinitionQuery, CreateReportDefinitionCommand, UpdateReportDefinitionCommand, RemoveReportDefinitionCommand>
  {
    public ReportDefinitionsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
    {
    }

    [HttpGet("GetHardwareIssuancesReport")]
    public virtual async Task<IActionResult> GetItemListForGrid([FromQuery] GetHardwareIssuancesReportQuery q)
    {
      var m = await _mediator.Send(q);
      var c = m as ICommandResult;
      return GetResult(c);
    }

    [HttpGet("GetHardwareReturnsReport")]
    public virtual async Task<IActionResult> GetItemListForGrid([FromQuery] GetHardwareReturnsReportQuery q)
    {
      var m = await _mediator.Send(q);
      var c = m as ICommandResult;
      return GetResult(c);
    }

    [HttpPost("CreateZipAttachmentsForReport")]
    public virtual async Task<IActionResult> CreateZipAttachmentsForReport([FromQuery] CreateZipAttachmentsForReportQuery q)
    {
      var m = await _mediator.Send(q);
      var c = m as ICommandResult;
      return CreateResult(c);
    }

    [HttpPost("ExportExcelServer")]
    public virtual async Task<IActionResult> ExportExcelServer([FromQuery] ExportExcelServerReportCommand c)
    {
      var m = await _mediator.Send(c);
      var q = m as ICommandResult;
      return CreateResult(q);
    }
  }
}
