/*
 * Creates a person absence type whose name and description are stored as translations. One new
 * Guid per request serves both as the entity Id and as the suffix of both translation keys, which
 * ties the keys to the record. The handler maps, adds and commits the entity itself and never
 * calls the base create handling.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.PersonAbsences;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Web.DTO.CMDB.PersonAbsenceType.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.PersonAbsenceType.CommandHandlers;

public class CreatePersonAbsenceTypeCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService)
    : CreateCommandHandler<CreatePersonAbsenceTypeCommand, Domain.Entities.PersonAbsences.PersonAbsenceType>(context, mapper)
{
    private readonly TranslationService translationService = translationService;
    protected override ICRUDDAORepository<Domain.Entities.PersonAbsences.PersonAbsenceType> GetCRUDDAORepository()
    {
        return this._context.PersonAbsenceTypeRepository;
    }

    public override async Task<ICommandResult> Handle(CreatePersonAbsenceTypeCommand request, CancellationToken cancellationToken)
    {
        var nameId = Guid.NewGuid();
        var nameEntry = await translationService.AddOrUpdate(request.Name, "PersonAbsenceType_Name" + nameId.ToString());
        var descriptionEntry = await translationService.AddOrUpdate(request.Description, "PersonAbsenceType_Description" + nameId.ToString());
        // If AddOrUpdate yields null, the NameId or DescriptionId already on the request is kept.
        // The updated request is what the mapper turns into the entity.
        request.NameId = nameEntry?.Id ?? request.NameId;
        request.DescriptionId = descriptionEntry?.Id ?? request.DescriptionId;
        var entity = this.mapper.Map<Domain.Entities.PersonAbsences.PersonAbsenceType>(request);
        // Id and DralaDexId are set after mapping, so they replace whatever the mapper copied from
        // the request.
        entity.Id = nameId;
        entity.DralaDexId = _context.DralaDexId;
        await this.GetCRUDDAORepository().AddAsync(entity);
        await _context.CommitAsync();
        return new CommandResult(entity.Id);
    }
}
