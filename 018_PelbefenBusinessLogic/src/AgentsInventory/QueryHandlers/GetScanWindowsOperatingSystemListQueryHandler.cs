/*
 * Overrides the inherited Handle to choose one of four repository reads by which request fields
 * are set, checked in a fixed order, and wraps the result in a CommandResult. The repository named
 * for the base class in GetReadDAORepository is the same one every branch uses.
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
    /// <summary>
    /// Lists the OperatingSystem entries of Windows hardware scans: of an agent's latest scan, of one scan,
    /// of the latest scans of agents in the given organizational structures, or of all latest scans.
    /// </summary>
    public class GetScanWindowsOperatingSystemListQueryHandler :
        GetListQueryHandler<GetScanWindowsOperatingSystemListQuery, ScanWindowsOperatingSystem>,
        IRequestHandler<GetScanWindowsOperatingSystemListQuery, ICommandResult>
    {
        public GetScanWindowsOperatingSystemListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<ScanWindowsOperatingSystem> GetReadDAORepository()
        {
            return _context.ScanWindowsOperatingSystemRepository;
        }

        public async override Task<ICommandResult> Handle(GetScanWindowsOperatingSystemListQuery request, CancellationToken cancellationToken)
        {
            // AgentId has priority: a request that sets both AgentId and ScanId returns the
            // entries of the agent's latest scan and ignores the scan id.
            if (request.AgentId != null)
                return new CommandResult(await _context.ScanWindowsOperatingSystemRepository.GetLastOfAgent(request, request.AgentId.Value));
            if (request.ScanId != null)
                return new CommandResult(await _context.ScanWindowsOperatingSystemRepository.GetByScanId(request, request.ScanId.Value));
            // A null or empty organizational structure list fails this test, so such a request
            // falls through to the unfiltered read.
            if (request.FilterOrganizationalStructures?.Count > 0)
                return new CommandResult(await _context.ScanWindowsOperatingSystemRepository.GetByOrganizationStructures(request, request.FilterOrganizationalStructures));
            // Reached only when no agent, scan or structure filter is given.
            return new CommandResult(await _context.ScanWindowsOperatingSystemRepository.GetAllAsync(request));
        }
    }
}
