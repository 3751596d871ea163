/*
 * Changes an asset's type and records that change in asset history. Handle reads the asset's
 * current type and the requested new type, each as an id and a name, and builds a history entry
 * from the old and new values. It then adds that entry, applies the new type to the asset, and
 * calls CommitAsync once at the end.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.Asset.CommandHandlers
{
using AssetHistory = Pelbefen.Domain.Entities.AssetManagement.Assets.AssetHistory;
    public class ChangeAssetTypeCommandHandler : UpdateCommandHandler<ChangeAssetTypeCommand, Domain.Entities.AssetManagement.Assets.Asset>
    {
        private ICallingUserService userService;

        public ChangeAssetTypeCommandHandler(DAOContext context, ICallingUserService userService, IMapper mapper) : base(context, mapper)
        {
            this.userService = userService;
        }

        protected override ICRUDDAORepository<Domain.Entities.AssetManagement.Assets.Asset> GetCRUDDAORepository()
        {
            return _context.AssetRepository;
        }

        public async override Task<ICommandResult> Handle(ChangeAssetTypeCommand request, CancellationToken cancellationToken)
        {
            // This is null when the lookup finds nothing. The null-conditional accesses below then
            // put null as the old id and name into the history entry instead of throwing.
            var oldAssetType = await _context.AssetRepository.GetAssetCITypeIdWithName(request.Id);

            var newAssetType = await _context.AssetCITypesRepository.GetAssetCITypeIdWithName(request.AssetTypeId);

            // AssetHistoryService is built on the spot with the injected user service and null as
            // its third argument. The new id comes straight from the request; only the new name
            // comes from the lookup.
            AssetHistory history = await new AssetHistoryService(_context, userService, null).PrepareAssetHistoryDO(request.Id,
                SystemAttributeCode.AssetType,
                oldAssetType?.Id,
                oldAssetType?.Name,
                request.AssetTypeId,
                newAssetType?.Name,
                Shared.AttributeChangeType.Update);

            await _context.AssetHistoryRepository.AddAsync(history);

            await _context.AssetRepository.EditAssetTypeAsync(request.Id, request.AssetTypeId);

            // The single commit comes after both the history add and the type edit have been
            // called.
            await _context.CommitAsync();

            return new CommandResult(request.Id);
        }
    }
}
