/*
 * Updates a person absence in three stages. It first checks write permission on the absence, then
 * rejects the update when the person already has another absence in the requested range, and then
 * runs the inherited update. Afterwards it attaches a warning if the chosen substitute is absent
 * in that range. Both range lookups use PersonAbsenceRepository.GetAllAsync with a person id,
 * start and end.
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
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.PersonAbsence.CommandHandlers;

internal class UpdatePersonAbsenceCommandHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService)
    : UpdateCommandHandler<UpdatePersonAbsenceCommand, Domain.Entities.PersonAbsences.PersonAbsence>(context, mapper)
{
    private readonly DataPermissionService dataPermissionService = dataPermissionService;
    protected override ICRUDDAORepository<Domain.Entities.PersonAbsences.PersonAbsence> GetCRUDDAORepository()
    {
        return this._context.PersonAbsenceRepository;
    }
    public override async Task<ICommandResult> Handle(UpdatePersonAbsenceCommand request, CancellationToken cancellationToken)
    {
        if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Absence, request.Id, AccessLevel.Write))
        {
            return new CommandResult(ResultStatus.Forbidden);
        }

        var absences = (await _context.PersonAbsenceRepository.GetAllAsync(request.PersonId, request.AbsenceStart, request.AbsenceEnd)).Data;

        // The absence being edited is excluded by Id, so changing its own dates never conflicts
        // with itself. For example, if the lookup returns absences A and B and A is the one being
        // updated, B alone causes Conflict and the update is not performed.
        if (absences.Any(x => x.Id != request.Id))
        {
            return new CommandResult(ResultStatus.Conflict, "Person alredy substitutet in time range. Substitutes of single person cannot overlap.");
        }

        var result = await base.Handle(request, cancellationToken);

        if (request.SubstituteId.HasValue)
        {
            var dbAbsences = (await _context.PersonAbsenceRepository.GetAllAsync(request.SubstituteId.Value, request.AbsenceStart, request.AbsenceEnd)).Data;
            if (dbAbsences.Any())
            {
                // This is only a warning, added after base.Handle has already run. It is appended
                // to whatever result the base returned.
                result.Messages.Add(new ResultMessage(ResultMessageLevel.Warning, nameof(UpdatePersonAbsenceCommand.SubstituteId), "Substitute is absent."));
            }
        }

        return result;
    }
}
