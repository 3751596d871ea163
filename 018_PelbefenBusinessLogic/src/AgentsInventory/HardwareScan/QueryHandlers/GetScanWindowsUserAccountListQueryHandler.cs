/*
 * Lists Windows user accounts gathered by scans, choosing between two repository calls according
 * to the query's AgentId. With an agent id, the accounts come from GetLastOfAgent for that agent;
 * without one, GetAllAsync is given only the query itself. Either answer is wrapped in a
 * CommandResult.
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

namespace Pelbefen.BusinessLogic.AgentsInventory.HardwareScan.QueryHandlers
{
    public class GetScanWindowsUserAccountListQueryHandler :
        GetListQueryHandler<GetScanWindowsUserAccountListQuery, ScanWindowsUserAccount>,
        IRequestHandler<GetScanWindowsUserAccountListQuery, ICommandResult>
    {
        public GetScanWindowsUserAccountListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<ScanWindowsUserAccount> GetReadDAORepository()
        {
            return _context.ScanWindowsUserAccountRepository;
        }

        public async override Task<ICommandResult> Handle(GetScanWindowsUserAccountListQuery request, CancellationToken cancellationToken)
        {
            // Example: a set AgentId takes the first branch, while a null AgentId takes the
            // second. The cast to Guid runs only after this null check, so it cannot throw.
            if (request.AgentId != null)
            {
                return new CommandResult(await _context.ScanWindowsUserAccountRepository.GetLastOfAgent(request, (Guid)request.AgentId));
            }
            else
            {
                return new CommandResult(await _context.ScanWindowsUserAccountRepository.GetAllAsync(request));
            }
        }
    }
}
