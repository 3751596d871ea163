/*
 * Moves an asset into a different organizational structure by passing the asset id and the
 * requested OrganizationalStructureId to AssetManagementService.EditOrganizationalStructure, then
 * returns the asset id. No exception handling is done here, so a failure in the service propagates
 * to whoever invoked Handle rather than becoming an error result.
 */
using AutoMapper;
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
    public class AssignOrganizationalStructureToAssetCommandHandler : UpdateCommandHandler<AssignOrganizationalStructureToAssetCommand, Domain.Entities.AssetManagement.Assets.Asset>
    {
        ICallingUserService userService;

        public AssignOrganizationalStructureToAssetCommandHandler(DAOContext context,
                                                                  IMapper mapper,
                                                                  IServiceProvider serviceProvider) : base(context, mapper, serviceProvider)
        {
            // The non-generic GetService returns null for an unregistered service, and the cast
            // keeps that null.
            userService = (ICallingUserService)serviceProvider.GetService(typeof(ICallingUserService));
        }

        protected override ICRUDDAORepository<Domain.Entities.AssetManagement.Assets.Asset> GetCRUDDAORepository()
        {
            return _context.AssetRepository;
        }

        public async override Task<ICommandResult> Handle(AssignOrganizationalStructureToAssetCommand request, CancellationToken cancellationToken)
        {
            // The service is built per call over this handler's DAOContext.
            var service = new AssetManagementService(_context, iss);
                        
            await service.EditOrganizationalStructure(request.Id, request.OrganizationalStructureId);

            return new CommandResult(request.Id);
        }
    }
}
