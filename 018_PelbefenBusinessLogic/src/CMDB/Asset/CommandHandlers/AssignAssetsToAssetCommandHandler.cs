/*
 * Links a target asset to a list of other assets by creating asset relations, but only after the
 * whole list has been validated. Control makes three passes over request.AssetIds. The first pass
 * checks that every id exists. The second checks each id for self-assignment, an existing relation
 * in either direction, an already assigned inventory license, and the license type rules. The
 * third adds the relations, with the direction chosen by ChildRelationType. The first failing
 * check returns NotFound, Conflict or UnprocessableEntity with a localized message. After the
 * relations are added, each License among the involved assets is refreshed through
 * InventoryLicensesService.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.BusinessLogic.CMDB.Asset.CommandHandlers
{
using AssetRelation = Pelbefen.Domain.Entities.AssetManagement.Assets.AssetRelation;
    public class AssignAssetsToAssetCommandHandler : CreateCommandHandler<AssignAssetsToAssetCommand, AssetRelation>
    {
        private readonly ICallingUserService callingUserService;
        private readonly IStringLocalizer<BusinessLogic.Common.SharedResource> localizer;

        public AssignAssetsToAssetCommandHandler(DAOContext context,
                                                 ICallingUserService callingUserService,
                                                 IMapper mapper,
                                                 IServiceProvider serviceProvider) : base(context, mapper, serviceProvider)
        {
            this.callingUserService = callingUserService;
            this.localizer = serviceProvider.GetService<IStringLocalizer<BusinessLogic.Common.SharedResource>>();
        }

        protected override ICRUDDAORepository<AssetRelation> GetCRUDDAORepository()
        {
            return _context.AssetRelationRepository;
        }

        public override async Task<ICommandResult> Handle(AssignAssetsToAssetCommand request, CancellationToken cancellationToken)
        {
            // Prepared up front, this result carries the target asset id and is what a fully
            // successful run returns.
            var result = new CommandResult(request.AssetId);

            if (!await _context.AssetRepository.ExistsAsset(request.AssetId))
            {
                return new CommandResult(Utilities.ResultStatus.NotFound, string.Format(localizer["Asset with Id {0} does not exist!"].Value, request.AssetId));
            }

            // Existence is checked for every listed id before any other rule runs. A missing id is
            // therefore reported as NotFound even when an earlier id would fail a later check.
            foreach (var id in request.AssetIds)
            {
                if (!await _context.AssetRepository.ExistsAsset(id))
                {
                    return new CommandResult(Utilities.ResultStatus.NotFound, string.Format(localizer["Asset with Id {0} does not exist!"].Value, id));
                }
            }


            // The target asset's type code is read once here and compared against each listed
            // asset's type in the next loop.
            var assetTypeCode = await _context.AssetRepository.GetAssetTypeSystemCodeByAssetId(request.AssetId);

            foreach (var id in request.AssetIds)
            {
                // Example: with AssetId 5 and AssetIds [3, 5], the loop returns Conflict when it
                // reaches 5, after 3 has already passed its checks.
                if (request.AssetId == id)
                {
                    return new CommandResult(Utilities.ResultStatus.Conflict, localizer["Cannot be assigned the same asset!"].Value);
                }

                // The lookup is repeated with the two ids swapped, so a relation recorded with
                // either asset in either position blocks the assignment.
                bool isAssignedAlready = await _context.AssetRelationRepository.ExistsAssetToAssetRelation(request.AssetId, id);

                if (!isAssignedAlready)
                {
                    isAssignedAlready = await _context.AssetRelationRepository.ExistsAssetToAssetRelation(id, request.AssetId);
                }

                if (isAssignedAlready)
                {
                    var msg = string.Format(localizer["Asset '{0}' is already assigned to asset '{1}'!"].Value,
                                                            await _context.AssetRepository.GetAssetName(id),
                                                            await _context.AssetRepository.GetAssetName(request.AssetId));

                    return new CommandResult(Utilities.ResultStatus.Conflict, msg);
                }

                // Rejection needs both conditions: the listed asset has an inventory license
                // assignment, and IsAssetAssigned also reports it as assigned. The second query
                // runs only when the first one is true.
                var isInventoryLicenseAssigned = await _context.AssetRepository.IsLicenseInventoryAssigned(id);

                if (isInventoryLicenseAssigned)
                {
                    isInventoryLicenseAssigned = await _context.AssetRepository.IsAssetAssigned(id);
                }

                if (isInventoryLicenseAssigned)
                {
                    return new CommandResult(Utilities.ResultStatus.UnprocessableEntity, localizer["License has already been assigned!"].Value);
                }

                var assetTocheck = await _context.AssetRepository.GetAssetTypeSystemCodeByAssetId(id);

                // The two checks mirror each other, so a License may only be linked to a
                // Workstation or MobileDevice on whichever side it sits. Example: a License target
                // with a Workstation in the list passes both checks. A License target with a
                // License in the list fails the first check. A null-typed target with a License in
                // the list fails the second check.
                if ((assetTypeCode != null && assetTypeCode == SystemAssetCITypeCode.License)
                    && (assetTocheck != SystemAssetCITypeCode.Workstation && assetTocheck != SystemAssetCITypeCode.MobileDevice))
                {
                    return new CommandResult(Utilities.ResultStatus.Conflict, localizer["Can't assign license to asset with type different than computer or mobile device!"].Value);
                }

                if ((assetTocheck != null && assetTocheck == SystemAssetCITypeCode.License)
                    && (assetTypeCode != SystemAssetCITypeCode.Workstation && assetTypeCode != SystemAssetCITypeCode.MobileDevice))
                {
                    return new CommandResult(Utilities.ResultStatus.Conflict, localizer["Can't assign license to asset with type different than computer or mobile device!"].Value);
                }
            }

            foreach (var id in request.AssetIds)
            {
                // ChildRelationType decides the direction. Example with AssetId 5 and id 7: true
                // gives assetId 7 under parent 5, and false gives assetId 5 under parent 7. The
                // listed id is passed as the third argument in both cases.
                var assetId = request.ChildRelationType ? id : request.AssetId;

                var parentAssetId = request.ChildRelationType ? request.AssetId : id;

                var assetType = await _context.AssetRepository.GetAssetTypeSystemCodeByAssetId(parentAssetId);

                // A License may never be the parent. This check runs inside the adding loop, so
                // relations for earlier ids have already been passed to AddNewAssetRelation when a
                // later id returns Conflict.
                if(assetType != null && assetType == SystemAssetCITypeCode.License)
                {
                    return new CommandResult(Utilities.ResultStatus.Conflict, localizer["Can't assign license to asset as parent!"].Value);
                }

                await _context.AssetRepository.AddNewAssetRelation(assetId, parentAssetId, id, callingUserService.IdentityId);
            }

            // This runs only when every id got through the adding loop; any early return above
            // skips it.
            await UpdateInventoryLicensesStateIfRequired(request);

            return result;
        }

        private async Task UpdateInventoryLicensesStateIfRequired(AssignAssetsToAssetCommand request)
        {
            // assetIds refers to request.AssetIds itself, so adding the target id here also
            // changes the request's list for any code that reads it after this call. With an empty
            // AssetIds, only the target asset is checked.
            var assetIds = request.AssetIds;
            assetIds.Add(request.AssetId);

            foreach (var id in assetIds)
            {
                var currentAssetType = await _context.AssetRepository
                      .GetAssetTypeSystemCodeByAssetId(id);

                // Only assets whose type code is License are refreshed, and a new
                // InventoryLicensesService is built for each one.
                if (currentAssetType == SystemAssetCITypeCode.License)
                {
                    await new InventoryLicensesService(_context, serviceProvider)
                        .UpdateLicenseDataIntegrityBasedOnAsset(id);
                }
            }
        }
    }
}
