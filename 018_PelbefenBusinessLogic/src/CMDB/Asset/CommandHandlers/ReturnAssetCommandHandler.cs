/*
 * Returns an asset by handing the whole request, not just its id, to
 * AssetManagementService.ReturnAsset. Failures are reported as UnprocessableEntity with the
 * exception message, unlike the InternalServerError the other asset handlers here use. Success
 * returns the request id.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System.Collections.Concurrent;
using Microsoft.Extensions.Localization;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;

namespace Pelbefen.BusinessLogic.CMDB.Asset.CommandHandlers
{
    public class ReturnAssetCommandHandler : UpdateCommandHandler<ReturnAssetCommand, Domain.Entities.AssetManagement.Assets.Asset>
    {
        ICallingUserService callingUserService;
        private readonly IStringLocalizer<BusinessLogic.Common.SharedResource> localizer;

        public ReturnAssetCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider, IStringLocalizer<BusinessLogic.Common.SharedResource> localizer) : base(context, mapper, serviceProvider)
        {
            // This is resolved through GetService, so the field is null if the service isn't
            // registered, whereas the localizer is injected directly.
            callingUserService = serviceProvider.GetService<ICallingUserService>();
            this.localizer = localizer;
        }
        /// <summary>
        /// Binds the generic update base to the asset repository.
        /// </summary>
        protected override DataAccess.Core.Repositories.Common.ICRUDDAORepository<Domain.Entities.AssetManagement.Assets.Asset> GetCRUDDAORepository()
        {
            return _context.AssetRepository;
        }
        public override async Task<ICommandResult> Handle(ReturnAssetCommand request, CancellationToken cancellationToken)
        {
            try
            {
                AssetManagementService service = new AssetManagementService(_context, iss);
                // The full request goes to the service, so the service can read any return details
                // the command carries beyond the id.
                await service.ReturnAsset(request);
            }
            catch (Exception ex)
            {
                // Every exception maps to the same UnprocessableEntity status, whatever its cause.
                return new CommandResult(ResultStatus.UnprocessableEntity, $"{ex.Message}");
            }

            return new CommandResult(request.Id);
        }
    }
}
