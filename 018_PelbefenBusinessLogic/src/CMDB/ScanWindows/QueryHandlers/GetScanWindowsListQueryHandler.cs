/*
 * Answers list queries for Windows hardware scans and narrows them to a network host or an agent
 * when the query names one. Handle checks NetworkHostId first, then AgentId. A match goes straight
 * to a dedicated ScanHardware repository method, and its result is wrapped in a CommandResult.
 * With neither id set, the query falls back to the base class's generic list handling, which reads
 * through GetReadDAORepository.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.ScanWindows.Queries;

using AutoMapper;
using MediatR;

namespace Pelbefen.BusinessLogic.CMDB.ScanWindows.QueryHandlers
{
    public class GetScanWindowsListQueryHandler : GetListQueryHandler<GetScanWindowsHardwareListQuery, ScanHardware, ScanWindowsHardwareDto>, IRequestHandler<GetScanWindowsHardwareListQuery, ICommandResult>
    {
        public GetScanWindowsListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<ScanHardware> GetReadDAORepository()
        {
            return _context.ScanHardware;
        }

        public override async System.Threading.Tasks.Task<ICommandResult> Handle(GetScanWindowsHardwareListQuery request, CancellationToken cancellationToken)
        {
            // If both ids are set, only NetworkHostId is used and AgentId is ignored.
            if (request.NetworkHostId.HasValue)
            {
                // The filtered paths wrap the repository result directly and do not pass the
                // cancellation token on.
                return new CommandResult(await _context.ScanHardware.GetAllForNetworkHostAsync(request.NetworkHostId.Value, request));
            }
            else if(request.AgentId.HasValue)
            {
                return new CommandResult(await _context.ScanHardware.GetAllForAgentAsync(request.AgentId.Value, request));
            }

            return await base.Handle(request, cancellationToken);
        }
    }
}
