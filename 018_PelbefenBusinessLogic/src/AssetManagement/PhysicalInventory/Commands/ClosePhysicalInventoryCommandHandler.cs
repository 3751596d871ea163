/*
 * Closes the physical inventory that the repository reports as the last opened one by setting its
 * end date through the repository. When no inventory is open, it answers NotFound with a localized
 * message. The generic update base class is given the physical inventory repository, but Handle is
 * overridden, so none of the request's fields are read here.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.PhysicalInventory;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.PhysicalInventory.Commands
{
    public class ClosePhysicalInventoryCommandHandler : UpdateCommandHandler<ClosePhysicalInventoryCommand, Domain.Entities.PhysicalInventory.PhysicalInventory>
    {
        private readonly IServiceProvider serviceProvider;
        private readonly IStringLocalizer<SharedResource> localizer;

        public ClosePhysicalInventoryCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider) : base(context, mapper)
        {
            // The localizer is resolved from the service provider once, at construction, and
            // reused for the NotFound message.
            localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
            this.serviceProvider = serviceProvider;
        }

        protected override ICRUDDAORepository<Domain.Entities.PhysicalInventory.PhysicalInventory> GetCRUDDAORepository()
        {
            return _context.PhysicalInventoryRepository;
        }

        public override async Task<ICommandResult> Handle(ClosePhysicalInventoryCommand request, CancellationToken cancellationToken)
        {

            var activeInventoryId = await _context.PhysicalInventoryRepository.GetLastOpenedPhysicalInventoryId();
            if (activeInventoryId == null)
            {
                return new CommandResult(Utilities.ResultStatus.NotFound, localizer["There is no open inventory!"].Value);
            }


            // Only the inventory id is passed on; how the end date is chosen and stored is left to
            // the repository.
            await _context.PhysicalInventoryRepository.EditEndInventoryDate(activeInventoryId.Value);

            return new CommandResult(activeInventoryId.Value);
        }
    }
}
