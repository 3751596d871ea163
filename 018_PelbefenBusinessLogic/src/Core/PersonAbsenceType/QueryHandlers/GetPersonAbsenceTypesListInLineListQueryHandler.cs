/*
 * Produces an id-and-name list of person absence types, limited by the user's absence-type access
 * level. The request is extended to load the localized name and description entries, and the
 * repository query runs with that level. Each entity is then converted into a
 * PersonAbsenceTypeListDto whose name is resolved in the context's user language.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.PersonAbsences;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.PersonAbsenceType;
using Pelbefen.Web.DTO.Core.PersonAbsenceType.Queries;

namespace Pelbefen.BusinessLogic.Core.PersonAbsenceType.QueryHandlers
{
    public class GetPersonAbsenceTypesListInLineListQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalGroupService)
        : GetListQueryHandler<GetPersonAbsenceTypesListInLineListQuery, Domain.Entities.PersonAbsences.PersonAbsenceType>(context, mapper), IRequestHandler<GetPersonAbsenceTypesListInLineListQuery, ICommandResult>
    {
        public override async Task<ICommandResult> Handle(GetPersonAbsenceTypesListInLineListQuery request, CancellationToken cancellationToken)
        {
            // AddWith changes the incoming request so that these related entries are loaded with
            // each absence type, and GetText below reads the name entries.
            request.AddWith("Name.Entries");
            request.AddWith("Description.Entries");
            var accessLevel = await conditionalGroupService.GetAbsenceTypeDataAccessLevel(true);
            
            // The access level from the previous step decides which absence types the repository
            // may return.
            var result = await _context.PersonAbsenceTypeRepository.GetAllAsync(request, accessLevel);

            // Convert maps every entity in the result, and a type whose Name is null gets a null
            // Name in its DTO instead of throwing.
            var absenceTypeDTOs = result.Convert((Domain.Entities.PersonAbsences.PersonAbsenceType x) => new PersonAbsenceTypeListDto()
            {
                Id = x.Id,
                Name = x.Name?.GetText(_context.UserLanguage)
            });

            return new CommandResult(absenceTypeDTOs);
        }
        protected override IReadDAORepository<Domain.Entities.PersonAbsences.PersonAbsenceType> GetReadDAORepository()
        {
            return _context.PersonAbsenceTypeRepository;
        }
    }
}
