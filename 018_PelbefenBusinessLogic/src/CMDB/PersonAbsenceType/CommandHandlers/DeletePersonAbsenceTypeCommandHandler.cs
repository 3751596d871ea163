/*
 * Deletes a person absence type after a write-permission check, but only when the stored type has
 * no SystemTypeCode. Predefined types that carry a code are refused. The record is loaded through
 * PersonAbsenceTypeRepository before this decision, and the actual removal is left to the
 * inherited DeleteCommandHandler.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.PersonAbsences;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.PersonAbsenceType.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.PersonAbsenceType.CommandHandlers;

internal class DeletePersonAbsenceTypeCommandHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService)
    : DeleteCommandHandler<DeletePersonAbsenceTypeCommand, Domain.Entities.PersonAbsences.PersonAbsenceType>(context, mapper)
{
    private readonly DataPermissionService dataPermissionService = dataPermissionService;
    protected override ICRUDDAORepository<Domain.Entities.PersonAbsences.PersonAbsenceType> GetCRUDDAORepository()
    {
        return this._context.PersonAbsenceTypeRepository;
    }
    public override async Task<ICommandResult> Handle(DeletePersonAbsenceTypeCommand request, CancellationToken cancellationToken)
    {
        if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.AbsenceType, request.Id, AccessLevel.Write))
        {
            return new CommandResult(ResultStatus.Forbidden);
        }

        // Index 0 of Data is expected to hold the type with request.Id. Because the permission
        // check runs first, a denied caller never reaches this load.
        var entity = (await GetCRUDDAORepository().GetAsync(request.Id)).Data[0];
        if (!entity.SystemTypeCode.HasValue)
        {
            return await base.Handle(request, cancellationToken);
        }

        // A failed permission check and a predefined type both give Forbidden. Only this one
        // carries a message.
        return new CommandResult(ResultStatus.Forbidden, "Cannot remove predefined data");
    }
}
