/*
 * Restores an asset by passing its id to AssetManagementService.RestoreAsset. It returns the
 * request id on success, or InternalServerError with the exception message on any failure. The
 * generic update base is bound to the asset repository.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System.Collections.Concurrent;

namespace Pelbefen.BusinessLogic.CMDB.Asset.CommandHandlers
{
    public class RestoreAssetCommandHandler : UpdateCommandHandler<RestoreAssetCommand, Domain.Entities.AssetManagement.Assets.Asset>
    {
        readonly BusinessLogic.Common.Services.ICallingUserService userService;
        readonly BusinessLogic.Services.CMDB.ConfigurationItems.AssetHistoryService historyService;
        public RestoreAssetCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider) : base(context, mapper, serviceProvider)
        {
            // Both services are resolved optionally, since GetService yields null for an
            // unregistered type instead of throwing.
            userService = serviceProvider.GetService<BusinessLogic.Common.Services.ICallingUserService>();
            historyService = serviceProvider.GetService<BusinessLogic.Services.CMDB.ConfigurationItems.AssetHistoryService>();
        }
        /// <summary>
        /// Supplies the asset repository to the generic update base.
        /// </summary>
        protected override DataAccess.Core.Repositories.Common.ICRUDDAORepository<Domain.Entities.AssetManagement.Assets.Asset> GetCRUDDAORepository()
        {
            return _context.AssetRepository;
        }
        public override async Task<ICommandResult> Handle(RestoreAssetCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // Each call gets a new service over the handler's context.
                AssetManagementService service = new(_context, iss);
                await service.RestoreAsset(request.Id);
            }
            catch (Exception ex)
            {
                // Every exception becomes a failed result, and none propagates.
                return new CommandResult(ResultStatus.InternalServerError, $"{ex.Message}");
            }

            // The restored asset's id is echoed back as the success result.
            return new CommandResult(request.Id);
        }
    }
}
