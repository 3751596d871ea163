/*
 * Returns the Windows hardware protocol for one agent by calling GetScanWindowsHardwareProtocol on
 * the ScanHardware repository with the query's AgentId. The DTO it gets back is wrapped first in a
 * DataAccessResult and then in a CommandResult.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.CMDB.Protocol.WindowsHardwareScan;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.HardwareScan.QueryHandlers
{
    public class GetScanWindowsHardwareProtocolQueryHandler :
        GetQueryHandler<GetScanWindowsHardwareProtocolQuery, ScanHardware>
    {
        public GetScanWindowsHardwareProtocolQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<ScanHardware> GetReadDAORepository()
        {
            return _context.ScanHardware;
        }

        /// <summary>
        /// The override skips the base class's generic read and calls the repository's protocol
        /// method directly, while GetReadDAORepository still hands the base the same repository.
        /// </summary>
        public async override Task<ICommandResult> Handle(GetScanWindowsHardwareProtocolQuery request, CancellationToken cancellationToken)
        {
            return new CommandResult(new DataAccessResult<ScanWindowsHardwareProtocolDto>(await _context.ScanHardware.GetScanWindowsHardwareProtocol(request.AgentId)));
        }
    }
}
