using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans.Queries;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers;

/// <summary>
/// One OperatingSystem entry of a Windows hardware scan by id, read through the shared get handler.
/// </summary>
public class GetScanWindowsOperatingSystemQueryHandler(DAOContext context, IMapper mapper) : GetQueryHandler<GetScanWindowsOperatingSystemQuery, ScanWindowsOperatingSystem>(context, mapper)
{
    protected override IReadDAORepository<ScanWindowsOperatingSystem> GetReadDAORepository() => _context.ScanWindowsOperatingSystemRepository;
}
