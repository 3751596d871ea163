/*
 * Serves report definition types at api/Reports/ReportDefinitionTypes to authenticated callers,
 * with CRUD from NewCRUDController. It adds a lookup that builds its MediatR query from a single
 * Guid instead of binding a whole query object.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Reports.ReportDefinitionType.Commands;
using Pelbefen.Web.DTO.Reports.ReportDefinitionType.Queries;
using System;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.Reports
{
  [Authorize]
  [ApiController]
  [Route("api/Reports/ReportDefinitionTypes")]
  public class ReportDefinitionTypesController : NewCRUDController<GetReportDefinitionTypeListQuery, GetReportDefinitionTypeQuery, CreateReportDefinitionTypeCommand, UpdateReportDefinitionTypeCommand, DeleteReportDefinitionTypeCommand>
  {
    public ReportDefinitionTypesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
    {
    }

    [HttpGet("GetBySystemCode")]
    public async Task<IActionResult> GetBySystemCode(Guid systemCode)
    {
      var m = await _mediator.Send(new GetReportDefinitionTypeBySystemCodeQuery() { SystemCode = systemCode });
      var c = m as ICommandResult;
      return GetResult(c);
    }
  }
}
