/*
 * Creates a warehouse. The name and description texts are stored through the translation service
 * first, then their ids and the creation stamps are written onto the command. The inherited create
 * handler then persists the command. When the command marks the warehouse as default, the
 * repository reset is called afterwards with the id from the create result, so it runs only after
 * the new row exists.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Warehouse.Commands;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Warehouses.CommandHandlers;

public class CreateWarehouseCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper, TranslationService translationService) : CreateCommandHandler<CreateWarehouseCommand, Warehouse>(context, mapper)
{
    private readonly ICallingUserService callingUserService = callingUserService;
    private readonly TranslationService translationService = translationService;

    protected override ICRUDDAORepository<Warehouse> GetCRUDDAORepository()
    {
        return _context.WarehouseRepository;
    }

    public override async Task<ICommandResult> Handle(CreateWarehouseCommand request, CancellationToken cancellationToken)
    {
        // Each text is stored under its own key, so the name and description translations stay
        // separate.
        var name = await translationService.AddOrUpdate(request.Name, "Warehouse_Name");
        var description = await translationService.AddOrUpdate(request.Description, "Warehouse_Description");
        // When the service returns null, the id already on the command is kept.
        request.NameId = name?.Id ?? request.NameId;
        request.DescriptionId = description?.Id ?? request.DescriptionId;
        request.CreatedDate = DateTime.Now;
        request.CreatedByUserId = callingUserService.IdentityId;
        ICommandResult result = await base.Handle(request, cancellationToken);

        if (request.IsDefault == true)
        {
            await _context.WarehouseRepository.ResetWarehouseDefaultForAllWarehouseWithoutOne(result.Id.Value);
        }

        return result;
    }
}
