/*
 * Lists monitor records from Windows hardware scans, choosing one repository query by which filter
 * the request carries. Filters are checked in a fixed priority: agent id, then scan id, then
 * organizational structures, then none. Only the first match is applied, so combining filters
 * never narrows the result further.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers
{
    public class GetScanWindowsMonitorListQueryHandler(DAOContext context, IMapper mapper) :
        GetListQueryHandler<GetScanWindowsMonitorListQuery, ScanWindowsMonitor>(context, mapper),
        IRequestHandler<GetScanWindowsMonitorListQuery, ICommandResult>
    {
        protected override IReadDAORepository<ScanWindowsMonitor> GetReadDAORepository()
        {
            return _context.ScanWindowsMonitorRepository;
        }

        public override async Task<ICommandResult> Handle(GetScanWindowsMonitorListQuery request, CancellationToken cancellationToken)
        {
            // An agent id wins over every other filter and returns that agent's latest scan data;
            // e.g. AgentId 5 with ScanId 12 ignores the scan id.
            if (request.AgentId.HasValue)
            {
                return new CommandResult(await _context.ScanWindowsMonitorRepository.GetLastOfAgent(request, request.AgentId.Value));
            }

            if (request.ScanId.HasValue)
            {
                return new CommandResult(await _context.ScanWindowsMonitorRepository.GetByScanId(request, request.ScanId.Value));
            }

            // Both a null and an empty structure list fall through to the unfiltered query.
            if (request.FilterOrganizationalStructures != null && request.FilterOrganizationalStructures.Count > 0)
            {
                return new CommandResult(await _context.ScanWindowsMonitorRepository.GetByOrganizationStructures(request, request.FilterOrganizationalStructures));
            }

            return new CommandResult(await _context.ScanWindowsMonitorRepository.GetAllAsync(request));
        }
    }
}
