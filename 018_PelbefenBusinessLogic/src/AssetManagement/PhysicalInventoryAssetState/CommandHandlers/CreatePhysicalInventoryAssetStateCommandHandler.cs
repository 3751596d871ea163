/*
 * Creates a physical inventory asset state after storing its name as a translation and rejecting
 * duplicates. Handle saves request.Name through TranslationService under a fresh key, points
 * request.NameId at the stored translation, then checks the name text in the user's language
 * against existing states. The base create handler runs only when no state matches.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.PhysicalInventory;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.PhysicalInventoryAssetState.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.PhysicalInventoryAssetState.CommandHandlers;

public class CreatePhysicalInventoryAssetStateCommandHandler : CreateCommandHandler<CreatePhysicalInventoryAssetStateCommand, Domain.Entities.PhysicalInventory.PhysicalInventoryAssetState>
{
    private readonly TranslationService translationService;

    public CreatePhysicalInventoryAssetStateCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : base(context, mapper)
    {
        this.translationService = translationService;
    }

    protected override ICRUDDAORepository<Domain.Entities.PhysicalInventory.PhysicalInventoryAssetState> GetCRUDDAORepository()
    {
        return _context.PhysicalInventoryAssetStateRepository;
    }

    public override async Task<ICommandResult> Handle(CreatePhysicalInventoryAssetStateCommand request, CancellationToken cancellationToken)
    {
        // A new Guid on each call gives every translation its own key: the fixed prefix followed
        // by the Guid text.
        var nameId = Guid.NewGuid();
        var name = (await translationService.AddOrUpdate(request.Name, "PhysicalInventoryAssetState_Name" + nameId));
        // If AddOrUpdate yields null, NameId keeps whatever the request already held.
        request.NameId = name?.Id ?? request.NameId;
        var nameTranslated = name?.GetText(_context.UserLanguage);
        // The duplicate check compares text in _context.UserLanguage. That text is null whenever
        // no translation came back.
        if (_context.PhysicalInventoryAssetStateRepository.ExistsType(nameTranslated))
        {
            // On a match the base handler never runs, so no asset state is created.
            var result = new CommandResult { CommandStatus = ResultStatus.Conflict };
            result.AddErrorMessage("", $"Physical inventory asset state named {request.Name} already exists!");
            return result;
        }

        return await base.Handle(request, cancellationToken);
    }
}
