/*
 * Confirms that a person has received a set of assets, then stamps the protocols related to those
 * assets. Each id in request.Assets is confirmed in turn through one shared
 * AssetManagementService. After that, AddSignatureStampsToProtocolsRelatedWithAssets runs once
 * over the whole list with the person id, a fixed list of three integers and the localized label
 * for confirmation of receipt.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.Asset.CommandHandlers
{
    public class ConfirmReceiptAssetsCommandHandler :
        UpdateCommandHandler<ConfirmReceiptAssetsCommand, Domain.Entities.AssetManagement.Assets.Asset>
    {
        private readonly IStringLocalizer<BusinessLogic.Common.SharedResource> localizer;

        public ConfirmReceiptAssetsCommandHandler
        (DAOContext context,
        IMapper mapper,
        IServiceProvider serviceProvider)
        : base(context, mapper, serviceProvider)
        {
            this.localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
        }

        protected override ICRUDDAORepository<Domain.Entities.AssetManagement.Assets.Asset>
            GetCRUDDAORepository()
        {
            return _context.AssetRepository;
        }

        public async override Task<ICommandResult>
            Handle(ConfirmReceiptAssetsCommand request,
            CancellationToken                          cancellationToken)
        {
            try
            {
                var assetService = new AssetManagementService(_context, iss);
                // Confirmations run in list order. An exception on any asset stops the loop and
                // skips the stamping step, and the catch below reports it.
                foreach (var assetId in request.Assets)
                {
                    await assetService.ConfirmReceiptAsset(assetId, request.PersonId);
                }

                // The integer list is fixed in this handler, not taken from the request, and is
                // passed on as it is.
                await assetService.AddSignatureStampsToProtocolsRelatedWithAssets(
                    request.Assets,
                    request.PersonId,
                    new List<int> { 0, 2, 9 },
                    localizer["Confirmation of receipt"].Value
                    );
            }
            catch (Exception ex)
            {
                // Every exception, from either the confirmation loop or the stamping, becomes
                // InternalServerError with the exception's message.
                return new CommandResult(Utilities.ResultStatus.InternalServerError, ex.Message);
            }

            // Success returns request.Id, not any of the asset ids or the person id.
            return new CommandResult(request.Id);
        }
    }
}
