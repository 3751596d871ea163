/*
 * Reads one person absence type by id and returns it as a DTO carrying the name and description
 * text in the user's language. The query is widened to load the Entries of Name and Description
 * and is read through the concrete repository overload that takes the query. Each result is then
 * mapped and given its translated texts.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.CMDB.PersonAbsenceType.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.PersonAbsenceType.QueryHandlers
{
    public class GetPersonAbsenceTypeQueryHandler(DAOContext context, IMapper mapper, DataPermissionService permissionService)
        : GetQueryHandler<GetPersonAbsenceTypeQuery, Domain.Entities.PersonAbsences.PersonAbsenceType>(context, mapper)
    {
        private readonly DataPermissionService permissionService = permissionService;

        protected override IReadDAORepository<Domain.Entities.PersonAbsences.PersonAbsenceType> GetReadDAORepository()
        {
            return _context.PersonAbsenceTypeRepository;
        }

        public override async Task<ICommandResult> Handle(GetPersonAbsenceTypeQuery request, CancellationToken cancellationToken)
        {
            request.AddWith(nameof(Domain.Entities.PersonAbsences.PersonAbsenceType.Name) + ".Entries");
            request.AddWith(nameof(Domain.Entities.PersonAbsences.PersonAbsenceType.Description) + ".Entries");

            // The repository is cast to the concrete ReadDAORepository over PersonAbsenceTypeEF to
            // reach the GetAsync overload that takes the query with its added paths. Any other
            // repository type makes this cast throw InvalidCastException.
            var e = await ((ReadDAORepository<Domain.Entities.PersonAbsences.PersonAbsenceType, Pelbefen.DataAccess.Entities.Models.PersonAbsenceTypeEF>)this._context.PersonAbsenceTypeRepository).GetAsync(request.Id, request);

            return new CommandResult(e.Convert(x =>
            {
                var dto = mapper.Map<Web.DTO.Core.PersonAbsenceType.PersonAbsenceTypeDto>(x);
                dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
                dto.DescriptionTranslated = x.Description?.GetText(_context.UserLanguage);

                return dto;
            }));
        }
    }
}
