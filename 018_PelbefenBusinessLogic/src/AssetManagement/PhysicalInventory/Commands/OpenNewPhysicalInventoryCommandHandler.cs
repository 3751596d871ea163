/*
 * Opens a new physical inventory for a set of location structures. Handle first asks the
 * repository whether any open inventory already covers those structures and refuses if so.
 * Otherwise it builds the inventory with a UTC start time and one relation per location structure,
 * adds it, commits, and returns its id.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.PhysicalInventory;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.PhysicalInventory.Commands
{
    public class OpenNewPhysicalInventoryCommandHandler : CreateCommandHandler<OpenNewPhysicalInventoryCommand, Domain.Entities.PhysicalInventory.PhysicalInventory>
    {
        private readonly IStringLocalizer<SharedResource> localizer;
        private readonly IServiceProvider serviceProvider;

        public OpenNewPhysicalInventoryCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider) : base(context, mapper)
        {
            localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
            this.serviceProvider = serviceProvider;
        }

        protected override ICRUDDAORepository<Domain.Entities.PhysicalInventory.PhysicalInventory> GetCRUDDAORepository()
        {
            return _context.PhysicalInventoryRepository;
        }

        public override async Task<ICommandResult> Handle(OpenNewPhysicalInventoryCommand request, CancellationToken cancellationToken)
        {
            // A null list is replaced by an empty one, so the repository check always receives a
            // list.
            var anyOpen = await _context.PhysicalInventoryRepository.IsAnyOpenedPhysicalInventoryForLocationStructures(request.LocationStructures ?? new List<Guid>());
            if (anyOpen)
            {
                // An overlap is reported with the NotFound status and a localized message, and
                // nothing is created.
                return new Common.Commands.CommandResult(Utilities.ResultStatus.NotFound, localizer["There is already open inventory for this location structure!"].Value);
            }

            // The relations list is created empty so it can be added to below; with no location
            // structures the inventory is saved without relations.
            var newPhysicalInventory = new Domain.Entities.PhysicalInventory.PhysicalInventory() { Name = request.Name, InventoryStart = DateTime.UtcNow, PhysicalInventoryRelations = new List<PhysicalInventoryRelation>() };

            if (request.LocationStructures != null && request.LocationStructures.Any())
            {
                // For example, a request with two location structure ids yields two
                // PhysicalInventoryRelation rows, each holding one of those ids.
                newPhysicalInventory.PhysicalInventoryRelations.AddRange(request.LocationStructures.Select(x => new PhysicalInventoryRelation() { LocationStructureId = x }).ToList());
            }

            await _context.PhysicalInventoryRepository.AddAsync(newPhysicalInventory);

            await _context.CommitAsync();

            return new Common.Commands.CommandResult(newPhysicalInventory.Id);
        }
    }
}
