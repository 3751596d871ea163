/*
 * Resolves a single scanned software record for a query, and its only job is naming the repository
 * that the inherited get handler reads from.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Queries;

namespace Pelbefen.BusinessLogic.AgentsInventory.SoftwareScan.QueryHandlers;

/// <summary>
/// One software scan by id, read through the shared get handler.
/// </summary>
public class GetSoftwareScanQueryHandler(DAOContext context, IMapper mapper) : GetQueryHandler<GetSoftwareScanQuery, Domain.Entities.AgentsInventory.SoftwareScan.ScanSoftware>(context, mapper)
{
    /// <summary>
    /// The context exposes this repository as ScanSoftware, with no Repository suffix, and the
    /// names query handler beside this one reads through the same property.
    /// </summary>
    protected override IReadDAORepository<Domain.Entities.AgentsInventory.SoftwareScan.ScanSoftware> GetReadDAORepository() => _context.ScanSoftware;
}
