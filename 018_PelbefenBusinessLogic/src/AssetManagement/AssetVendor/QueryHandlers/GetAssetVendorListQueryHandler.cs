/*
 * Answers the asset vendor list query. When the request carries a vendor name, it asks the vendor
 * repository for the matching vendors; otherwise it asks for every vendor. Whatever the repository
 * returns is wrapped in a command result.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.AssetVendor.Queries;
using Pelbefen.Web.DTO.Common.Commands;


namespace Pelbefen.BusinessLogic.AssetManagement.AssetVendor.QueryHandlers;

public class GetAssetVendorListQueryHandler : GetListQueryHandler<GetAssetVendorListQuery, Domain.Entities.AssetManagement.Assets.AssetVendor>, IRequestHandler<GetAssetVendorListQuery, ICommandResult>
{
    public GetAssetVendorListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<Domain.Entities.AssetManagement.Assets.AssetVendor> GetReadDAORepository()
    {
        return _context.AssetVendorRepository;
    }

    public override async Task<ICommandResult> Handle(GetAssetVendorListQuery request, CancellationToken cancellationToken)
    {
        IDataAccessResult assetVendors;

        // A null name and an empty name both take the unfiltered GetAllAsync branch. base.Handle
        // is never called, so the parent list handler's own Handle takes no part in this query,
        // and the repository result is passed on without mapping.
        if (!string.IsNullOrEmpty(request.VendorName))
        {
            assetVendors = await _context.AssetVendorRepository.GetAllForVendor(request.VendorName);
        }
        else
        {
            assetVendors = await _context.AssetVendorRepository.GetAllAsync();
        }

        return new CommandResult(assetVendors);
    }
}
