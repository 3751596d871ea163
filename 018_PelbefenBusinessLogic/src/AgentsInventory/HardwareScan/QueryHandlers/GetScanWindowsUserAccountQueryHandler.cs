using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans.Queries;

namespace Pelbefen.BusinessLogic.AgentsInventory.HardwareScan.QueryHandlers;

/// <summary>
/// One user account of a Windows scan by id, read through the shared get handler.
/// </summary>
public class GetScanWindowsUserAccountQueryHandler(DAOContext context, IMapper mapper) : GetQueryHandler<GetScanWindowsUserAccountQuery, ScanWindowsUserAccount>(context, mapper)
{
    protected override IReadDAORepository<ScanWindowsUserAccount> GetReadDAORepository() => _context.ScanWindowsUserAccountRepository;
}
