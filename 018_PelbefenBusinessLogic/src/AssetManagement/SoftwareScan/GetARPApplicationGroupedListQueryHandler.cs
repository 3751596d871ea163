/*
 * Reads the grouped program list from the ScanARP repository, passing the whole query on. It
 * returns the result inside a CommandResult, with each grouped entry mapped by AutoMapper to
 * ARPApplicationCountDto.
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
/// Programs of the agents' latest software scans with the number of scans that list each.
/// </summary>
public class GetARPApplicationGroupedListQueryHandler : IRequestHandler<GetARPApplicationGroupedListQuery, ICommandResult>
{
    private readonly DAOContext context;
    private readonly IMapper mapper;

    public GetARPApplicationGroupedListQueryHandler(DAOContext context, IMapper mapper)
    {
        this.context = context;
        this.mapper = mapper;
    }

    public async Task<ICommandResult> Handle(GetARPApplicationGroupedListQuery request, CancellationToken cancellationToken)
    {
        var result = await context.ScanARP.GetAplicationsGroupedByApplicationName(request);
        // Convert is given a per-item mapping, so the AutoMapper profile for
        // ARPApplicationCountDto decides which fields reach the caller.
        return new CommandResult(result.Convert(x => mapper.Map<ARPApplicationCountDto>(x)));
    }
}
