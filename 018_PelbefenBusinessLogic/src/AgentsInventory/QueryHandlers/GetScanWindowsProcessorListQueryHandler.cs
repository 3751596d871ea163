/*
 * Answers the Windows processor list query by picking one of four repository reads from the
 * request fields and wrapping what the read returns in a CommandResult. The fields are tested in a
 * fixed order. The first one that is set decides the read, and any later ones are ignored.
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
    /// Lists the Processor entries of Windows hardware scans: of an agent's latest scan, of one scan,
    /// of the latest scans of agents in the given organizational structures, or of all latest scans.
    /// </summary>
    public class GetScanWindowsProcessorListQueryHandler :
        GetListQueryHandler<GetScanWindowsProcessorListQuery, ScanWindowsProcessor>,
        IRequestHandler<GetScanWindowsProcessorListQuery, ICommandResult>
    {
        public GetScanWindowsProcessorListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Hands the GetListQueryHandler base the processor repository. Handle below never calls
        /// base.Handle, so all four reads go straight to this repository.
        /// </summary>
        protected override IReadDAORepository<ScanWindowsProcessor> GetReadDAORepository()
        {
            return _context.ScanWindowsProcessorRepository;
        }

        public async override Task<ICommandResult> Handle(GetScanWindowsProcessorListQuery request, CancellationToken cancellationToken)
        {
            // AgentId is tested before ScanId, so a request that carries both reads by agent and
            // drops the ScanId.
            if (request.AgentId != null)
                return new CommandResult(await _context.ScanWindowsProcessorRepository.GetLastOfAgent(request, request.AgentId.Value));
            if (request.ScanId != null)
                return new CommandResult(await _context.ScanWindowsProcessorRepository.GetByScanId(request, request.ScanId.Value));
            // A null list makes the lifted comparison false, and so does an empty one. Both cases
            // fall through to GetAllAsync.
            if (request.FilterOrganizationalStructures?.Count > 0)
                return new CommandResult(await _context.ScanWindowsProcessorRepository.GetByOrganizationStructures(request, request.FilterOrganizationalStructures));
            return new CommandResult(await _context.ScanWindowsProcessorRepository.GetAllAsync(request));
        }
    }
}
