/*
 * Plugs the asset vendor repository into the generic GetQueryHandler through the
 * GetReadDAORepository override. Single asset vendor queries are therefore answered by the base
 * class's own Handle, which this class does not override.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.CMDB.AssetVendor.Queries;

namespace Pelbefen.BusinessLogic.AssetManagement.AssetVendor.QueryHandlers;

public class GetAssetVendorQueryHandler : GetQueryHandler<GetAssetVendorQuery, Domain.Entities.AssetManagement.Assets.AssetVendor>
{
    public GetAssetVendorQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<Domain.Entities.AssetManagement.Assets.AssetVendor> GetReadDAORepository()
    {
        return _context.AssetVendorRepository;
    }
}
