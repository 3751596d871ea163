/*
 * Updates an asset state's translated name and other fields, refusing a name already held by a
 * different state. The translation key is derived from the state's ID, so repeated updates of one
 * state address the same key. The name resolved in the user's language drives the conflict check
 * before the base update handler runs.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.AssetState;
using Pelbefen.Web.DTO.CMDB.AssetState.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.AssetState.CommandHandlers;

/// <summary>
/// CI state update command handler. Handles update of CI state and conflict resolution through web API.
/// </summary>
public class UpdateAssetStateCommandHandler : UpdateCommandHandler<UpdateAssetStateCommand, Domain.Entities.CMDB.AssetState.AssetState>
{
    private readonly TranslationService translationService;

    /// <summary>
    /// Constructor of UpdateAssetStateCommandHandler.
    /// </summary>
    /// <param name="context">Global DAO context.</param>
    /// <param name="mapper">Object type mapper.</param>
    /// <param name="translationService">Translations service.</param>
    public UpdateAssetStateCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : base(context, mapper)
    {
        this.translationService = translationService;
    }

    /// <inheritdoc />
    protected override ICRUDDAORepository<Domain.Entities.CMDB.AssetState.AssetState> GetCRUDDAORepository() => _context.AssetStateRepository;

    /// <inheritdoc />
    public override async Task<ICommandResult> Handle(UpdateAssetStateCommand request, CancellationToken cancellationToken)
    {
        // For a state whose Id is X, the key is always AssetState_X, so each update reuses that
        // state's translation.
        var nameTranslation = await translationService.AddOrUpdate(request.Name, $"AssetState_{request.Id}");
        
        request.NameId = nameTranslation?.Id ?? request.NameId;
        var name = nameTranslation?.GetText(_context.UserLanguage);

        // States with the request's own Id are excluded, so saving a state under its current name
        // is not a conflict. Only another state holding that name is.
        if (_context.AssetStateRepository.GetAllWithName(name).Result.Data.Any(x => x.Id != request.Id))
        {
            var result = new CommandResult() { CommandStatus = Utilities.ResultStatus.Conflict };
            result.AddErrorMessage("", $"CI state named {request.Name} already exists!");
            return result;
        }

        return await base.Handle(request, cancellationToken);
    }
}
