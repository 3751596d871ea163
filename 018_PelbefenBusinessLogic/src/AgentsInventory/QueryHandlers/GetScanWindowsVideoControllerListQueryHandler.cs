/*
 * Lists video controller records from Windows hardware scans, choosing a single repository query
 * from the request's filters. They are tested in a fixed order: agent id, scan id, organizational
 * structures, and finally no filter. The first one present decides the query, so the filters are
 * never combined; every branch passes the whole request along too.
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
    public class GetScanWindowsVideoControllerListQueryHandler(DAOContext context, IMapper mapper) :
        GetListQueryHandler<GetScanWindowsVideoControllerListQuery, ScanWindowsVideoController>(context, mapper),
        IRequestHandler<GetScanWindowsVideoControllerListQuery, ICommandResult>
    {
        protected override IReadDAORepository<ScanWindowsVideoController> GetReadDAORepository()
        {
            return _context.ScanWindowsVideoControllerRepository;
        }

        public override async Task<ICommandResult> Handle(GetScanWindowsVideoControllerListQuery request, CancellationToken cancellationToken)
        {
            // Agent id is tested first and returns that agent's latest controllers; e.g. AgentId 2
            // with ScanId 9 ignores the scan id entirely.
            if (request.AgentId.HasValue)
            {
                return new CommandResult(await _context.ScanWindowsVideoControllerRepository.GetLastOfAgent(request, request.AgentId.Value));
            }

            if (request.ScanId.HasValue)
            {
                return new CommandResult(await _context.ScanWindowsVideoControllerRepository.GetByScanId(request, request.ScanId.Value));
            }

            // An empty structure list is treated like null, so the request drops through to the
            // unfiltered GetAllAsync.
            if (request.FilterOrganizationalStructures != null && request.FilterOrganizationalStructures.Count > 0)
            {
                return new CommandResult(await _context.ScanWindowsVideoControllerRepository.GetByOrganizationStructures(request, request.FilterOrganizationalStructures));
            }

            return new CommandResult(await _context.ScanWindowsVideoControllerRepository.GetAllAsync(request));
        }
    }
}
