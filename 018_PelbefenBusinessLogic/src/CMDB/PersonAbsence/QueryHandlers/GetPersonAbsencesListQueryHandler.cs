/*
 * Lists person absences limited to what the calling user may see. Data access levels from the
 * conditional group service are passed with the request to the absence repository. Each returned
 * entity is mapped to a PersonAbsenceDto, with its absence type name translated into the user's
 * language. Requested includes for the absence type are normalised first, so the name entries
 * needed for translation are loaded.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.PersonAbsences;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.PersonAbsence.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.PersonAbsence;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.PersonAbsence.QueryHandlers
{
    public class GetPersonAbsencesListQueryHandler : GetListQueryHandler<GetPersonAbsencesListQuery, Domain.Entities.PersonAbsences.PersonAbsence>, 
                                                     IRequestHandler<GetPersonAbsencesListQuery, ICommandResult>
    {
        private readonly ICallingUserService callingUserService;
        private readonly UserConditionalGroupService conditionalService;

        public GetPersonAbsencesListQueryHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper, UserConditionalGroupService conditionalService)
            : base(context, mapper)
        {
            this.callingUserService = callingUserService;
            this.conditionalService = conditionalService;
        }


        protected override IReadDAORepository<Domain.Entities.PersonAbsences.PersonAbsence> GetReadDAORepository()
        {
            return _context.PersonAbsenceRepository;
        }

        public override async Task<ICommandResult> Handle(GetPersonAbsencesListQuery request, CancellationToken cancellationToken)
        {
            // Resolved before the query and handed to the repository together with the request.
            var levels = await conditionalService.GetAbsenceDataAccessLevel();

            // Process With
            if (request.With.RemoveAll(x => x.StartsWith("AbsenceType")) > 0)
            {
                // RemoveAll drops every With entry starting with AbsenceType, such as AbsenceType
                // or AbsenceType.Name, and returns how many it removed. One entry for the name
                // entries is added back however many were removed, and With stays untouched when
                // none matched; With must not be null.
                request.With.Add("AbsenceType.Name.Entries"); // Excluded by above condition
            }

            var dao = await _context.PersonAbsenceRepository.GetAllAsync(request, levels);
            return new CommandResult(dao.Convert(x =>
            {
                var dto = mapper.Map<PersonAbsenceDto>(x);
                if (dto.AbsenceType != null)
                {
                    // A missing absence type leaves the DTO as mapped, and a missing name gives a
                    // null translated name.
                    dto.AbsenceType.NameTranslated = dto.AbsenceType.Name?.GetTextOrDefault(_context.UserLanguage);
                }
                return dto;
            }));
        }
    }
}
