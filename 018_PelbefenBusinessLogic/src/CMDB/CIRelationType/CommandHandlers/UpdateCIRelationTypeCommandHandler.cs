/*
 * Updates a CI relation type. It first stores the name and inverse name through the translation
 * service, then checks whether the repository reports an existing relation type with the same pair
 * of texts in the user's language. If it does, a Conflict result is returned; otherwise the
 * generic base update runs.
 */
using AutoMapper;
using MediatR;
using Pelbefen.Web.DTO.CMDB.CIRelationType.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.CMDB.CIRelationType.CommandHandlers;
/// <summary>
/// Handles the update command for a CIRelationType.
/// </summary>
internal class UpdateCIRelationTypeCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : UpdateCommandHandler<UpdateCIRelationTypeCommand, Domain.Entities.CMDB.Relations.CIRelationType>(context, mapper)
{
    /// <summary>
    /// Held for the two AddOrUpdate calls that store the name texts before the duplicate check.
    /// </summary>
    private readonly TranslationService translationService = translationService;
    protected override ICRUDDAORepository<Domain.Entities.CMDB.Relations.CIRelationType> GetCRUDDAORepository()
    {
        return this._context.CIRelationTypesRepository;
    }
    /// <summary>
    /// Handles the update command for a CIRelationType.
    /// Ensures no duplicate names are created in the relation type and its inverse.
    /// </summary>
    public override async Task<ICommandResult> Handle(UpdateCIRelationTypeCommand request, CancellationToken cancellationToken)
    {
        // Both translations are added or updated before the conflict check, so this runs even when
        // the update is later rejected.
        var nameTranslation = await translationService.AddOrUpdate(request.Name!, "CIRelationType_Name");
        var inverseNameTranslation = await translationService.AddOrUpdate(request.InverseName!, "CIRelationType_InverseName");

        // If the translation service returns null, the ids already on the request are kept.
        request.NameId = nameTranslation?.Id ?? request.NameId;
        request.InverseNameId = inverseNameTranslation?.Id ?? request.InverseNameId;

        // These texts feed both the duplicate check and the error message. They are null when the
        // matching translation call returned null.
        var quotedName = nameTranslation?.GetText(_context.UserLanguage);
        var quotedInverseName = inverseNameTranslation?.GetText(_context.UserLanguage);

        // request.Id is passed along with the two texts. A true result ends the handler before
        // base.Handle is reached.
        if (await _context.CIRelationTypesRepository.ExistsCIRelationType(quotedName!, quotedInverseName!, request.Id))
        {
            var conflictResult = new CommandResult { CommandStatus = ResultStatus.Conflict };
            conflictResult.AddErrorMessage("", $"CI relation type with name {quotedName} and inverse name {quotedInverseName} already exists!");
            return conflictResult;
        }

        // Reached only when no conflict was found, with NameId and InverseNameId already set from
        // the translations.
        return await base.Handle(request, cancellationToken);

    }
}
