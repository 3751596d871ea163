/*
 * Lists motherboard records from Windows hardware scans, picking exactly one repository query per
 * request. The checks run in order: agent id, scan id, organizational structures, then no filter.
 * The first present filter decides the query, and the filters after it are ignored.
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
    public class GetScanWindowsMotherboardListQueryHandler(DAOContext context, IMapper mapper) :
        GetListQueryHandler<GetScanWindowsMotherboardListQuery, ScanWindowsMotherboard>(context, mapper),
        IRequestHandler<GetScanWindowsMotherboardListQuery, ICommandResult>
    {
        protected override IReadDAORepository<ScanWindowsMotherboard> GetReadDAORepository()
        {
            return _context.ScanWindowsMotherboardRepository;
        }

        public override async Task<ICommandResult> Handle(GetScanWindowsMotherboardListQuery request, CancellationToken cancellationToken)
        {
            // Agent id is checked first and takes the agent's latest data; e.g. a request with
            // AgentId 3 and ScanId 8 never reaches the scan lookup.
            if (request.AgentId.HasValue)
            {
                return new CommandResult(await _context.ScanWindowsMotherboardRepository.GetLastOfAgent(request, request.AgentId.Value));
            }

            if (request.ScanId.HasValue)
            {
                return new CommandResult(await _context.ScanWindowsMotherboardRepository.GetByScanId(request, request.ScanId.Value));
            }

            // A null list and an empty list both skip this branch, so neither restricts the result
            // and the full list is returned.
            if (request.FilterOrganizationalStructures != null && request.FilterOrganizationalStructures.Count > 0)
            {
                return new CommandResult(await _context.ScanWindowsMotherboardRepository.GetByOrganizationStructures(request, request.FilterOrganizationalStructures));
            }

            return new CommandResult(await _context.ScanWindowsMotherboardRepository.GetAllAsync(request));
        }
    }
}
