/*
 * Records an absence for a person after checking that none of their existing absences falls in the
 * requested period, then stamps who created it and when, saves and commits. When a substitute is
 * named, the substitute's own absences in the same period are looked up after saving; if any
 * exist, only a warning is added to the result.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.PersonAbsence.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.PersonAbsence.CommandHandlers
{
    public class CreatePersonAbsenceCommandHandler : CreateCommandHandler<CreatePersonAbsenceCommand, Domain.Entities.PersonAbsences.PersonAbsence>
    {
        /// <summary>
        /// Supplies the login id used to find the creator's user name and the identity id stored on
        /// the absence.
        /// </summary>
        private readonly ICallingUserService callingUserService;

        public CreatePersonAbsenceCommandHandler(DAOContext context, IMapper mapper, ICallingUserService callingUserService)
            : base(context, mapper)
        {
            this.callingUserService = callingUserService;
        }

        protected override ICRUDDAORepository<Domain.Entities.PersonAbsences.PersonAbsence> GetCRUDDAORepository()
        {
            return _context.PersonAbsenceRepository;
        }

        public override async Task<ICommandResult> Handle(CreatePersonAbsenceCommand request, CancellationToken cancellationToken)
        {
            // Any absence of the same person returned for the start-to-end range blocks creation
            // with Conflict; the entity built next is then discarded unsaved.
            var test = await _context.PersonAbsenceRepository.GetAllAsync(request.PersonId, request.AbsenceStart, request.AbsenceEnd);

            Domain.Entities.PersonAbsences.PersonAbsence absence = new Domain.Entities.PersonAbsences.PersonAbsence(request);

            if (test.Data.Any())
            {
                return new CommandResult(ResultStatus.Conflict, "Person alredy substitutet in time range. Substitutes of single person cannot overlap.");
            }

            // Audit fields come from the calling user: the user name looked up by login id, the
            // identity id taken directly, and the current UTC time.
            absence.CreatedBy = await _context.UserLoginRepository.GetUserNameById(callingUserService.LoginId);
            absence.CreatedDate = System.DateTime.UtcNow;
            absence.CreatedByUserId = callingUserService.IdentityId;

            await _context.PersonAbsenceRepository.AddAsync(absence);
            await _context.CommitAsync();

            var result = new CommandResult(absence.Id);

            // The substitute check runs after the commit, so an absent substitute never blocks
            // creation; it only adds a warning against SubstituteId.
            if (request.SubstituteId.HasValue)
            {
                var substituteTest = await _context.PersonAbsenceRepository.GetAllAsync(request.SubstituteId.Value, request.AbsenceStart, request.AbsenceEnd);
                if (substituteTest.Data.Any())
                {
                    result.Messages.Add(new ResultMessage(ResultMessageLevel.Warning, nameof(request.SubstituteId), "Substitute is absent."));
                }
            }


            return result;
        }
    }
}
