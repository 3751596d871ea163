/*
 * Confirms the return of a batch of assets for one person, then stamps the protocols linked to
 * those assets with a localized confirmation label. Both steps go through a single
 * AssetManagementService built per request over the shared context, and the stamping runs only
 * after every asset has been confirmed. Any exception becomes an error result instead of
 * propagating.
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
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.Asset.CommandHandlers
{
    public class ConfirmReturnAssetsCommandHandler : UpdateCommandHandler<ConfirmReturnAssetsCommand, Domain.Entities.AssetManagement.Assets.Asset>
    {
        private readonly IStringLocalizer<SharedResource> localizer;
        public ConfirmReturnAssetsCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider):base(context, mapper, serviceProvider)
        {
            // GetService returns null when no localizer is registered, so the lookup at the
            // stamping step would then throw and yield an error result.
            localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
        }

        protected override ICRUDDAORepository<Domain.Entities.AssetManagement.Assets.Asset> GetCRUDDAORepository()
        {
            return _context.AssetRepository;
        }
        public override async Task<ICommandResult> Handle(ConfirmReturnAssetsCommand request, CancellationToken cancellationToken)
        {
            try
            {
                AssetManagementService service = new AssetManagementService(_context, iss);
                // Assets are confirmed one at a time in request order; if one fails, the loop
                // stops after earlier calls have already run.
                foreach (var assetId in request.Assets)
                    await service.ConfirmReturnAsset(assetId, request.PersonId);

                // The label is resolved through the localizer, so its text follows the current
                // culture.
                await service.AddSignatureStampsToProtocolsRelatedWithAssets(request.Assets, request.PersonId, new List<int>() { 1 }, localizer["Confirmation of return"].Value);
            }
            catch (Exception ex)
            {
                // Only the exception message reaches the caller, whether the failure came from
                // confirmation or stamping.
                return new CommandResult(ResultStatus.InternalServerError, ex.Message);
            }

            return new CommandResult(request.Id);
        }
    }
}
