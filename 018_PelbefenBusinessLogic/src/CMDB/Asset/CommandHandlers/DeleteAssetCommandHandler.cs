/*
 * Deletes an asset by handing its id to AssetManagementService.RemoveAsset and turning the outcome
 * into a command result. On success the result holds the request id, and on any failure it holds
 * an InternalServerError with the exception message. The generic delete base is tied to the asset
 * repository through GetCRUDDAORepository.
 */
using AutoMapper;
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
    public class DeleteAssetCommandHandler : DeleteCommandHandler<DeleteAssetCommand, Domain.Entities.AssetManagement.Assets.Asset>
    {
        readonly BusinessLogic.Common.Services.ICallingUserService _callingUserService;
        public DeleteAssetCommandHandler(DAOContext context, BusinessLogic.Common.Services.ICallingUserService callingUserService, IMapper mapper, IServiceProvider serviceProvider) : base(context, mapper, serviceProvider)
        {
            _callingUserService = callingUserService;
        }
        /// <summary>
        /// Tells the generic delete base which repository owns Asset entities.
        /// </summary>
        protected override DataAccess.Core.Repositories.Common.ICRUDDAORepository<Domain.Entities.AssetManagement.Assets.Asset> GetCRUDDAORepository()
        {
            return _context.AssetRepository;
        }
        public override async Task<ICommandResult> Handle(DeleteAssetCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // A new service is built for each call from the handler's context, so the removal
                // works against the same context as this handler.
                AssetManagementService service = new(_context, serviceProvider);
                await service.RemoveAsset(request.Id);
            }
            catch (Exception ex)
            {
                // Every exception is caught here, so callers get a failed result instead of a
                // thrown error.
                return new CommandResult(ResultStatus.InternalServerError, $"{ex.Message}");
            }

            return new CommandResult(request.Id);
        }
    }
}
