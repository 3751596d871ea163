/*
 * Archives one asset by handing its id to AssetManagementService, then turns the outcome into a
 * command result. On success the result carries the archived asset's id. Any exception thrown by
 * the service is caught and reported as InternalServerError with the exception's message.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.Asset.CommandHandlers
{
    public class ArchiveAssetCommandHandler : UpdateCommandHandler<ArchiveAssetCommand, Domain.Entities.AssetManagement.Assets.Asset>
    {
        private readonly ICallingUserService userService;
        private readonly AssetHistoryService historyService;

        public ArchiveAssetCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider) : base(context, mapper, serviceProvider)
        {
            // The generic GetService extension returns null when a service is not registered, so
            // either of these fields can hold null.
            this.userService = serviceProvider.GetService<ICallingUserService>();
            this.historyService = serviceProvider.GetService<AssetHistoryService>();
        }

        protected override ICRUDDAORepository<Domain.Entities.AssetManagement.Assets.Asset> GetCRUDDAORepository()
        {
            return _context.AssetRepository;
        }

        public override async Task<ICommandResult> Handle(ArchiveAssetCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // A new service is built for each call over the same DAOContext the handler
                // received, so the archive works against this handler's context.
                var service = new AssetManagementService(_context, iss);

                await service.ArchiveAsset(request.Id);


            }
            catch (Exception ex)
            {
                // On failure the caller gets only the status and the exception text, not the asset
                // id that a successful run returns.
                return new CommandResult(Utilities.ResultStatus.InternalServerError, ex.Message);
            }

            return new CommandResult(request.Id);
        }
    }
}
