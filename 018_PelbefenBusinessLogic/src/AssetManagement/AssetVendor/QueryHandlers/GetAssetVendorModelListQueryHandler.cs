/*
 * Answers the asset vendor model list query in the same way as the vendor list. A non-empty vendor
 * name narrows the models through the model repository's GetAllForVendor, and no name returns all
 * models. The result is wrapped unchanged in a command result.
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

public class GetAssetVendorModelListQueryHandler : GetListQueryHandler<GetAssetVendorModelListQuery, Domain.Entities.AssetManagement.Assets.AssetVendorModel>, IRequestHandler<GetAssetVendorModelListQuery, ICommandResult>
{
    public GetAssetVendorModelListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<Domain.Entities.AssetManagement.Assets.AssetVendorModel> GetReadDAORepository()
    {
        return _context.AssetVendorModelRepository;
    }

    public override async Task<ICommandResult> Handle(GetAssetVendorModelListQuery request, CancellationToken cancellationToken)
    {
        IDataAccessResult assetVendorModels;

        // A null name and an empty name both fall through to GetAllAsync. The parent class's
        // Handle is not called here, so nothing from the generic list handling, such as includes
        // added with AddWith, applies to this query.
        if (!string.IsNullOrEmpty(request.VendorName))
        {
            assetVendorModels = await _context.AssetVendorModelRepository.GetAllForVendor(request.VendorName);
        }
        else
        {
            assetVendorModels = await _context.AssetVendorModelRepository.GetAllAsync();
        }

        return new CommandResult(assetVendorModels);
    }
}
