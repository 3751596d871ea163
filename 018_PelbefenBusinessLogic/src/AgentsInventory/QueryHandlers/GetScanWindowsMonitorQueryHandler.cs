/*
 * Fetches a single monitor record from a Windows hardware scan; all lookup logic lives in the
 * generic single-item base handler, which also receives the mapper, and this class only names the
 * repository it reads.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans.Queries;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers
{
    public class GetScanWindowsMonitorQueryHandler : GetQueryHandler<GetScanWindowsMonitorQuery, ScanWindowsMonitor>
    {
        public GetScanWindowsMonitorQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }
        protected override IReadDAORepository<ScanWindowsMonitor> GetReadDAORepository()
        {
            return _context.ScanWindowsMonitorRepository;
        }
    }
}
