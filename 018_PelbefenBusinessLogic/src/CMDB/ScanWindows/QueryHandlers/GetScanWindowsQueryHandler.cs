/*
 * Fetches a single Windows hardware scan by delegating fully to the generic get-query base
 * handler. GetReadDAORepository points that handler at the ScanHardware repository, and the Handle
 * override adds no behavior of its own.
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

namespace Pelbefen.BusinessLogic.CMDB.ScanWindows.QueryHandlers
{
    public class GetScanWindowsQueryHandler : GetQueryHandler<GetScanWindowsHardwareQuery, ScanHardware, ScanWindowsHardwareDto>
    {
        public GetScanWindowsQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The base handler reads through whatever this returns, so changing it changes which
        /// entity set the lookup searches.
        /// </summary>
        protected override IReadDAORepository<ScanHardware> GetReadDAORepository()
        {
            return _context.ScanHardware;
        }

        public override Task<ICommandResult> Handle(GetScanWindowsHardwareQuery request, CancellationToken cancellationToken)
        {
            return base.Handle(request, cancellationToken);
        }
    }
}
