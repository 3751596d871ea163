/*
 * Updates a warehouse along the same path as the create handler. Translations are stored first,
 * then their ids and the update stamps go onto the command, the inherited update handler persists
 * it, and the default reset runs afterwards. Here the reset receives the command's own Id, since
 * the warehouse already exists.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Warehouse.Commands;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Warehouses.CommandHandlers;

public class UpdateWarehouseCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper, TranslationService translationService) : UpdateCommandHandler<UpdateWarehouseCommand, Warehouse>(context, mapper)
{
    private readonly ICallingUserService callingUserService = callingUserService;
    private readonly TranslationService translationService = translationService;

    protected override ICRUDDAORepository<Warehouse> GetCRUDDAORepository()
    {
        return _context.WarehouseRepository;
    }

    public override async Task<ICommandResult> Handle(UpdateWarehouseCommand request, CancellationToken cancellationToken)
    {
        // The keys match the create handler, so both paths write translations under the same
        // names.
        var name = await translationService.AddOrUpdate(request.Name, "Warehouse_Name");
        var description = await translationService.AddOrUpdate(request.Description, "Warehouse_Description");
        // When the service returns null, the id sent with the command is kept.
        request.NameId = name?.Id ?? request.NameId;
        request.DescriptionId = description?.Id ?? request.DescriptionId;
        request.UpdatedDate = DateTime.Now;
        request.UpdatedByUserId = callingUserService.IdentityId;
        ICommandResult result = await base.Handle(request, cancellationToken);

        // Only a true value calls the reset.
        if (request.IsDefault == true)
        {
            await _context.WarehouseRepository.ResetWarehouseDefaultForAllWarehouseWithoutOne(request.Id);
        }

        return result;
    }
}
