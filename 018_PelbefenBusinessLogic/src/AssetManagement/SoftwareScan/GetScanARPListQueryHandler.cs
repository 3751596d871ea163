/*
 * Answers the scan ARP list query by choosing one repository read from the request's optional
 * fields, in a fixed order of precedence: agent id, scan id, scan ARP id, grouping name, and
 * finally no filter at all. The first field that is set decides the query, and the remaining
 * fields are ignored. Each repository result is returned wrapped in a command result.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.SoftwareScan;

public class GetScanARPListQueryHandler : GetListQueryHandler<GetScanArpListQuery, ScanArp>, IRequestHandler<GetScanArpListQuery, ICommandResult>
{
    public GetScanARPListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<ScanArp> GetReadDAORepository()
    {
        return _context.ScanARP;
    }

    public override async Task<ICommandResult> Handle(GetScanArpListQuery request, CancellationToken cancellationToken)
    {
        // Example: a request with both AgentId and ScanId set goes to GetLast with the agent id
        // and never reaches GetByScanId.
        if (request.AgentId.HasValue)
        {
            var getByLast = await _context.ScanARP.GetLast(request, request.AgentId.Value);
            return new CommandResult(getByLast);
        }

        if (request.ScanId.HasValue)
        {
            var getByScanId = await _context.ScanARP.GetByScanId(request, request.ScanId.Value);
            return new CommandResult(getByScanId);
        }

        if (request.ScanARPId.HasValue)
        {
            var getByScanARPId = await _context.ScanARP.GetByScanARPId(request, request.ScanARPId.Value);
            return new CommandResult(getByScanARPId);
        }

        if (request.GroupingName is not null)
        {
            // Within grouping, a non-empty organizational-structure filter selects the GetAllLast
            // overload that takes the grouping name and the filter. A null or empty filter falls
            // back to GetAllLastAppNameGrouping.
            if ((request.FilterOrganizationalStructures is not null) && request.FilterOrganizationalStructures.Count > 0)
            {
                var getByOrgs = await _context.ScanARP.GetAllLast(request, request.GroupingName, request.FilterOrganizationalStructures);
                return new CommandResult(getByOrgs);
            }

            var getByGroup = await _context.ScanARP.GetAllLastAppNameGrouping(request, request.GroupingName);
            return new CommandResult(getByGroup);
        }

        var getAll = await _context.ScanARP.GetAllLast(request);
        return new CommandResult(getAll);
    }
}
