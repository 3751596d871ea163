/*
 * Creates an asset state after storing its name as a translation and rejecting names already in
 * use. Handle saves the translation under a fresh key and points the command's NameId at it. It
 * then resolves the text in the user's language and checks it against existing states before
 * passing the command to the base create handler.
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
/// CI state create command handler. Handles creation of new CI state through web API.
/// </summary>
public class CreateAssetStateCommandHandler :
    CreateCommandHandler<CreateAssetStateCommand, Domain.Entities.CMDB.AssetState.AssetState>
{
    /// <summary>
    /// Stores the state's name as a translation and returns the record whose text is checked below.
    /// </summary>
    private readonly TranslationService translationService;

    /// <summary>
    /// Constructor of CreateAssetStateCommandHandler.
    /// </summary>
    /// <param name="context">Global DAO context.</param>
    /// <param name="mapper">Object type mapper.</param>
    /// <param name="translationService">Translations service.</param>
    public CreateAssetStateCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : base(context, mapper)
    {
        this.translationService = translationService;
    }

    /// <inheritdoc />
    protected override ICRUDDAORepository<Domain.Entities.CMDB.AssetState.AssetState> GetCRUDDAORepository() => _context.AssetStateRepository;

    /// <inheritdoc />
    public override async Task<ICommandResult> Handle(CreateAssetStateCommand request, CancellationToken cancellationToken)
    {
        // A new GUID makes the key unique per call: AssetState_Name followed by a fresh GUID. Each
        // create therefore gets its own translation key.
        var nameTranslation = await translationService.AddOrUpdate(request.Name, $"AssetState_Name{Guid.NewGuid()}");
        // If AddOrUpdate returns null, the NameId already on the command is kept.
        request.NameId = nameTranslation?.Id ?? request.NameId;
        var name = nameTranslation?.GetText(_context.UserLanguage);
        // The duplicate check uses the name in the calling user's language, not the raw request
        // value.
        if (_context.AssetStateRepository.ExistsType(name))
        {
            var result = new CommandResult { CommandStatus = Utilities.ResultStatus.Conflict };
            result.AddErrorMessage("", $"CI State named {request.Name} already exists!");
            return result;
        }
        return await base.Handle(request, cancellationToken);
    }
}
