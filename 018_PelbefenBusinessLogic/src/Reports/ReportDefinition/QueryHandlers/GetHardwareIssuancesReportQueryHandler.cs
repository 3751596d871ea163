/*
 * Returns the hardware issuance report. The whole query goes to the report definition repository,
 * which does all filtering and shaping, and its result is wrapped in a command result.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.Reports.Queries;

namespace Pelbefen.BusinessLogic.Reports.ReportDefinition.QueryHandlers
{
  public class GetHardwareIssuancesReportQueryHandler : IRequestHandler<GetHardwareIssuancesReportQuery, ICommandResult>
  {
    private readonly DAOContext context;

    public GetHardwareIssuancesReportQueryHandler(DAOContext context)
    {
      this.context = context;
    }

    public async Task<ICommandResult> Handle(GetHardwareIssuancesReportQuery request, CancellationToken cancellationToken)
    {
      var result = await context.ReportDefinitionRepository.GetHardwareIssuanceReport(request);
      return new CommandResult(result);
    }
  }
}
