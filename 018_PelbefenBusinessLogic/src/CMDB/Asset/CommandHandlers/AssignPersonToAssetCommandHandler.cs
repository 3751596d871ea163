/*
 * Assigns a person to an asset by passing the whole command to
 * AssetManagementService.AssignPersonToAsset, and returns the asset id on success. Any exception
 * from the service becomes an UnprocessableEntity result carrying its message. The archive handler
 * in this set reports the same kind of failure as InternalServerError instead.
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
using Pelbefen.Web.DTO.CMDB.Asset.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.Asset.CommandHandlers
{
    public class AssignPersonToAssetCommandHandler :
        UpdateCommandHandler<AssignPersonToAssetCommand, Domain.Entities.AssetManagement.Assets.Asset>
    {
        ICallingUserService callingUserService;
        private readonly IStringLocalizer<BusinessLogic.Common.SharedResource> localizer;
        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// The base constructor is called without the service provider. The provider is kept in
        /// this class's own serviceProvider field, which is what AssetManagementService receives
        /// below.
        /// </summary>
        public AssignPersonToAssetCommandHandler
            (DAOContext context,
            IMapper               mapper,
            IServiceProvider serviceProvider)
            : base(context, mapper)
        {
            this.serviceProvider = serviceProvider;
            this.callingUserService = serviceProvider.GetService<ICallingUserService>();
            this.localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
        }

        protected override ICRUDDAORepository<Domain.Entities.AssetManagement.Assets.Asset>
            GetCRUDDAORepository()
        {
            return _context.AssetRepository;
        }


        public async override Task<ICommandResult>
            Handle (AssignPersonToAssetCommand  request,
            CancellationToken                       cancellationToken)
        {            
            try
            {
               // The whole command object is handed over rather than single ids, and the service
               // is built fresh for each call.
               var assetManagementService = new AssetManagementService(_context, serviceProvider);
               await assetManagementService.AssignPersonToAsset(request);
            }
            catch (Exception ex)
            {
                // Failures come back as status and message only, without the asset id.
                return new CommandResult(Utilities.ResultStatus.UnprocessableEntity, ex.Message);
            }

            return new CommandResult(request.Id);
        }
    }
}
