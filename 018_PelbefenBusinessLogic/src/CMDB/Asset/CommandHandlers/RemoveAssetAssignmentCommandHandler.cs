/*
 * Removes the link between a parent asset and a child asset, then refreshes license data for
 * whichever side is a license. Both ids are checked for existence first, parent before child, and
 * the first missing one is reported as NotFound. The removal is recorded with the calling user's
 * identity id. Unlike the other asset handlers here, this one does not catch errors, so they
 * propagate to the caller.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Utilities;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.Asset.CommandHandlers
{
using AssetRelation = Pelbefen.Domain.Entities.AssetManagement.Assets.AssetRelation;
    public class RemoveAssetAssignmentCommandHandler : DeleteCommandHandler<RemoveAssetAssignmentCommand, AssetRelation>
    {
        private readonly ICallingUserService callingUserService;
        public RemoveAssetAssignmentCommandHandler(DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider, IMapper mapper) : base(context, mapper, serviceProvider)
        {
            this.callingUserService = callingUserService;
        }
        protected override DataAccess.Core.Repositories.Common.ICRUDDAORepository<AssetRelation> GetCRUDDAORepository()
        {
            return _context.AssetRelationRepository;
        }

        public override async Task<ICommandResult> Handle(RemoveAssetAssignmentCommand request, CancellationToken cancellationToken)
        {
            // The result is built up front so that success reports the parent id, not the child's.
            var result = new CommandResult(request.ParentAssetId);

            if (!await _context.AssetRepository.ExistsAsset(request.ParentAssetId))
            {
                return new CommandResult(ResultStatus.NotFound, $"Asset with Id {request.ParentAssetId} does not exist!");
            }

            if (!await _context.AssetRepository.ExistsAsset(request.AssetId))
            {
                return new CommandResult(ResultStatus.NotFound, $"Asset with Id {request.AssetId} does not exist!");
            }
            await _context.AssetRepository.RemoveAssetToAssetRelation(request.ParentAssetId, request.AssetId, callingUserService.IdentityId);

            // This runs after the relation is gone, so license integrity is recomputed without it.
            await UpdateInventoryLicensesStateIfRequired(request);

            return result;
        }

        /// <summary>
        /// Each side is looked up and updated on its own. If both are licenses, both are refreshed,
        /// child first.
        /// </summary>
        private async Task UpdateInventoryLicensesStateIfRequired(RemoveAssetAssignmentCommand request)
        {
            // A refresh happens only when the asset's type system code matches License; any other
            // code skips it.
            Guid? assetTypeCode = await _context.AssetRepository.GetAssetTypeSystemCodeByAssetId(request.AssetId);
            if (assetTypeCode == SystemAssetCITypeCode.License)
            {
                await new InventoryLicensesService(_context, serviceProvider).UpdateLicenseDataIntegrityBasedOnAsset(request.AssetId);
            }

            // The same variable is reused for the parent's code.
            assetTypeCode = await _context.AssetRepository.GetAssetTypeSystemCodeByAssetId(request.ParentAssetId);
            if (assetTypeCode == SystemAssetCITypeCode.License)
            {
                await new InventoryLicensesService(_context, serviceProvider).UpdateLicenseDataIntegrityBasedOnAsset(request.ParentAssetId);
            }
        }
    }

}
