/*
 * Reads the version counts of one program from the ScanARP repository. It returns them inside a
 * CommandResult, each mapped by AutoMapper to ARPApplicationWithVersionCountDto.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.SoftwareScan;

/// <summary>
/// Versions of one program in the agents' latest software scans, with their counts.
/// </summary>
public class GetARPApplicationWithVersionGroupedListQueryHandler : IRequestHandler<GetARPApplicationWithVersionGroupedListQuery, ICommandResult>
{
    private readonly DAOContext context;
    private readonly IMapper mapper;

    public GetARPApplicationWithVersionGroupedListQueryHandler(DAOContext context, IMapper mapper)
    {
        this.context = context;
        this.mapper = mapper;
    }

    public async Task<ICommandResult> Handle(GetARPApplicationWithVersionGroupedListQuery request, CancellationToken cancellationToken)
    {
        // Only ApplicationName is handed over, so no other field of the query takes part in this
        // read.
        var result = await context.ScanARP.GetAplicationsGroupedByApplicationNameAndVersion(request.ApplicationName);
        // Each grouped item is converted on its own through the AutoMapper profile for
        // ARPApplicationWithVersionCountDto.
        return new CommandResult(result.Convert(x => mapper.Map<ARPApplicationWithVersionCountDto>(x)));
    }
}
