using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans.Queries;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers;

/// <summary>
/// One PhysicalMemory entry of a Windows hardware scan by id, read through the shared get handler.
/// </summary>
public class GetScanWindowsPhysicalMemoryQueryHandler(DAOContext context, IMapper mapper) : GetQueryHandler<GetScanWindowsPhysicalMemoryQuery, ScanWindowsPhysicalMemory>(context, mapper)
{
    protected override IReadDAORepository<ScanWindowsPhysicalMemory> GetReadDAORepository() => _context.ScanWindowsPhysicalMemoryRepository;
}
