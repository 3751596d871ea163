/*
 * Plugs the ScanARP repository from the DAO context into the generic GetQueryHandler, so single
 * scan ARP queries are handled entirely by the base class. A using alias pins GetScanArpQuery to
 * the SoftwareScan query type.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Queries;
using GetScanArpQuery = Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Queries.GetScanArpQuery;

namespace Pelbefen.BusinessLogic.AssetManagement.SoftwareScan;

public class GetScanARPQueryHandler : GetQueryHandler<GetScanArpQuery, ScanArp>
{
    public GetScanARPQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<ScanArp> GetReadDAORepository()
    {
        return _context.ScanARP;
    }
 }
