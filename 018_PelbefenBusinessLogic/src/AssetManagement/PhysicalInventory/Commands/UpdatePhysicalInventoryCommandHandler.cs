/*
 * Updates a physical inventory record through the generic update handler, supplying only the
 * physical inventory repository.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging.Abstractions;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.PhysicalInventory;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.PhysicalInventory.Commands
{
    public class UpdatePhysicalInventoryCommandHandler : UpdateCommandHandler<UpdatePhysicalInventoryCommand, Domain.Entities.PhysicalInventory.PhysicalInventory>
    {
        private readonly IServiceProvider serviceProvider;
        private readonly IStringLocalizer<SharedResource> localizer;

        /// <summary>
        /// Takes the service provider in addition to the base handler's context and mapper, and
        /// resolves the shared-resource localizer from it.
        /// </summary>
        public UpdatePhysicalInventoryCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider) : base(context, mapper)
        {

            localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// All update behaviour comes from UpdateCommandHandler; this override only chooses the
        /// repository it works on.
        /// </summary>
        protected override ICRUDDAORepository<Domain.Entities.PhysicalInventory.PhysicalInventory> GetCRUDDAORepository()
        {
            return _context.PhysicalInventoryRepository;
        }
    }
}
