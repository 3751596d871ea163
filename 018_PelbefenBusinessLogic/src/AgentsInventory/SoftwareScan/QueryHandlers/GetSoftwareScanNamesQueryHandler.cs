using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.SoftwareScan.QueryHandlers;

/// <summary>
/// Answers the scanned application names of the given ids, as the software scan repository reads them.
/// </summary>
public class GetSoftwareScanNamesQueryHandler(DAOContext context) : IRequestHandler<GetSoftwareScanNamesQuery, ICommandResult>
{
    public async Task<ICommandResult> Handle(GetSoftwareScanNamesQuery request, CancellationToken cancellationToken)
    {
        return new CommandResult(await context.ScanSoftware.GetAllNamesBySoftwareIdAsync(request.SoftwareScanIds));
    }
}
