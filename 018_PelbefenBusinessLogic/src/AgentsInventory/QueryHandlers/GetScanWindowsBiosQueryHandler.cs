using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans.Queries;
using System.Security.Claims;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers;

/// <summary>
/// Reads one BIOS scan result by id; only the repository is chosen here.
/// </summary>
public class GetScanWindowsBiosQueryHandler : GetQueryHandler<GetScanWindowsBiosQuery, ScanWindowsBios>
{
    /// <summary>
    /// Inits the specified context.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="mapper">The mapper.</param>
    public GetScanWindowsBiosQueryHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    { }
    /// <summary>
    /// Gets the read dao repository.
    /// </summary>
    /// <returns></returns>
    protected override IReadDAORepository<ScanWindowsBios> GetReadDAORepository()
    {
        return _context.ScanWindowsBiosRepository;
    }
}
