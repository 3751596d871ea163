/*
 * Issues warehouse goods in two steps. First the inventory handler records the issue documents for
 * the request. Then, for each asset in the request, the asset history is read for the used-by,
 * organizational-structure and location-structure attributes. The matching rule event fires for
 * each of those attributes that was last modified after the moment the handler started. That one
 * timestamp, taken before the documents are written, is what links the two steps. Any exception
 * ends the command with InternalServerError and the message, and success returns OK with no id.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.Warehouse;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System.Collections.Concurrent;

namespace Pelbefen.BusinessLogic.CMDB.Asset.CommandHandlers
{
    public class IssueWarehouseGoodsCommandHandler : UpdateCommandHandler<IssueWarehouseGoodsCommand, Domain.Entities.AssetManagement.Assets.Asset>
    {
        ICallingUserService callingUserService;
        public IssueWarehouseGoodsCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider) : base(context, mapper, serviceProvider)
        {
            callingUserService = serviceProvider.GetService<ICallingUserService>();
        }
        protected override DataAccess.Core.Repositories.Common.ICRUDDAORepository<Domain.Entities.AssetManagement.Assets.Asset> GetCRUDDAORepository()
        {
            return _context.AssetRepository;
        }
        public override async Task<ICommandResult> Handle(IssueWarehouseGoodsCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // This is captured before AddDocuments so that attribute changes made while the
                // documents are written fall after it. If it were taken afterwards, those changes
                // would look older than now and no rules would fire.
                var now = DateTime.UtcNow;

                var serviceInventory = new WarehouseInventoryHandler(_context, callingUserService, iss);
                await serviceInventory.AddDocuments(request);

                // Example: now is 10:00:00, and adding the documents changed this asset's used-by
                // at 10:00:01 but left both structures alone. Only the AssignUsedByToAsset rules
                // run for that asset.
                foreach (var assetId in request.AssetIds)
                {
                    var usedByUpdatedDate = await _context.AssetHistoryRepository.GetLastModifiedAttributeModifiedAt(SystemAttributeCode.AssetUsedBy, assetId);
                    var orgStructureUpdatedDate = await _context.AssetHistoryRepository.GetLastModifiedAttributeModifiedAt(SystemAttributeCode.AssetOrganizationalStructure, assetId);
                    var lokStructureUpdatedDate = await _context.AssetHistoryRepository.GetLastModifiedAttributeModifiedAt(SystemAttributeCode.AssetLocationStructure, assetId);

                    if (usedByUpdatedDate > now)
                    {
                        // The rules receive a stub asset that holds only its Id.
                        await new RulesInvoker(EventType.AssignUsedByToAsset, new Domain.Entities.AssetManagement.Assets.Asset { Id = assetId }, _context, iss, null).Invoke();
                    }
                    if (orgStructureUpdatedDate > now)
                    {
                        await new RulesInvoker(EventType.AssignedOrganizationalStructureToAsset, new Domain.Entities.AssetManagement.Assets.Asset { Id = assetId }, _context, iss, null).Invoke();
                    }
                    if (lokStructureUpdatedDate > now)
                    {
                        await new RulesInvoker(EventType.UpdatedAssetLocationStructure, new Domain.Entities.AssetManagement.Assets.Asset { Id = assetId }, _context, iss, null).Invoke();
                    }
                }
            }
            catch (Exception ex)
            {
                // This handler does not revert documents already added or rules already run before
                // the failure.
                return new CommandResult(ResultStatus.InternalServerError, $"{ex.Message}");
            }

            return new CommandResult()
            {
                CommandStatus = ResultStatus.OK,
            };
        }
    }
}
