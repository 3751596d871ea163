/*
 * Plugs the scan file repository into the generic GetQueryHandler, so single scan file queries are
 * served entirely by the base class, with no override of Handle.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Queries;

namespace Pelbefen.BusinessLogic.AssetManagement.SoftwareScan;

public class GetScanFileQueryHandler : GetQueryHandler<GetScanFileQuery, ScanFile>
{
    public GetScanFileQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<ScanFile> GetReadDAORepository()
    {
        return _context.ScanFileRepository;
    }
 }
