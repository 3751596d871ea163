/*
 * Updates a person absence type after a write-permission check. The name and description are
 * written as translations first, and their ids are put on the request. The inherited
 * UpdateCommandHandler then applies the request to the stored entity.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.PersonAbsences;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.PersonAbsenceType.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.PersonAbsenceType.CommandHandlers;

internal class UpdatePersonAbsenceTypeCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService, DataPermissionService dataPermissionService)
    : UpdateCommandHandler<UpdatePersonAbsenceTypeCommand, Domain.Entities.PersonAbsences.PersonAbsenceType>(context, mapper)
{
    private readonly TranslationService translationService = translationService;
    private readonly DataPermissionService dataPermissionService = dataPermissionService;
    protected override ICRUDDAORepository<Domain.Entities.PersonAbsences.PersonAbsenceType> GetCRUDDAORepository()
    {
        return this._context.PersonAbsenceTypeRepository;
    }
    public override async Task<ICommandResult> Handle(UpdatePersonAbsenceTypeCommand request, CancellationToken cancellationToken)
    {
        if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.AbsenceType, request.Id, AccessLevel.Write))
        {
            return new CommandResult(ResultStatus.Forbidden);
        }

        // Keys are built from the type Id with an underscore, as in PersonAbsenceType_Name_
        // followed by the Id. So every update of the same type passes the same two keys to
        // AddOrUpdate.
        Translation nameEntry = await translationService.AddOrUpdate(request.Name, "PersonAbsenceType_Name_" + request.Id.ToString());
        Translation descriptionEntry = await translationService.AddOrUpdate(request.Description, "PersonAbsenceType_Description_" + request.Id.ToString());
        // When AddOrUpdate returns null, the request keeps the NameId or DescriptionId it came
        // with. This means base.Handle never sees a sent id replaced by null.
        request.NameId = nameEntry?.Id ?? request.NameId;
        request.DescriptionId = descriptionEntry?.Id ?? request.DescriptionId;
        return await base.Handle(request, cancellationToken);
    }
}
