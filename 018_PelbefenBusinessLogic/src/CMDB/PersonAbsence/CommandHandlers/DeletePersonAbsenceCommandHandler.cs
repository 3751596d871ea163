/*
 * Deletes a person absence, but only after a write-permission check on that absence. When the
 * check passes, the deletion is left entirely to the inherited DeleteCommandHandler, working
 * against the PersonAbsenceRepository returned by the override below.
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
using Pelbefen.Web.DTO.CMDB.PersonAbsence.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.PersonAbsence.CommandHandlers;

internal class DeletePersonAbsenceCommandHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService)
    : DeleteCommandHandler<DeletePersonAbsenceCommand, Domain.Entities.PersonAbsences.PersonAbsence>(context, mapper)
{
    private readonly DataPermissionService dataPermissionService = dataPermissionService;
    protected override ICRUDDAORepository<Domain.Entities.PersonAbsences.PersonAbsence> GetCRUDDAORepository()
    {
        return this._context.PersonAbsenceRepository;
    }

    public override async Task<ICommandResult> Handle(DeletePersonAbsenceCommand request, CancellationToken cancellationToken)
    {
        // The check runs before any base work. A denied caller gets a bare Forbidden result with
        // no message, and the repository is never touched.
        if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Absence, request.Id, AccessLevel.Write))
        {
            return new CommandResult(ResultStatus.Forbidden);
        }

        return await base.Handle(request, cancellationToken);
    }
}
