/*
 * Returns the hardware returns report. The query goes unchanged to the report definition
 * repository, which decides the content, and its result is wrapped in a command result.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.Reports.Queries;

namespace Pelbefen.BusinessLogic.Reports.ReportDefinition.QueryHandlers
{
  public class GetHardwareReturnsReportQueryHandler : IRequestHandler<GetHardwareReturnsReportQuery, ICommandResult>
  {
    private readonly DAOContext context;

    public GetHardwareReturnsReportQueryHandler(DAOContext context)
    {
      this.context = context;
    }

    public async Task<ICommandResult> Handle(GetHardwareReturnsReportQuery request, CancellationToken cancellationToken)
    {
      var result = await context.ReportDefinitionRepository.GetHardwareReturnReport(request);
      return new CommandResult(result);
    }
  }
}
