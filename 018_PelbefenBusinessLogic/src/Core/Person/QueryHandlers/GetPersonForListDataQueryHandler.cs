/*
 * Serves the person list data, filtered by the current user's person data-access levels. Handle
 * loads those levels from UserConditionalGroupService, passes them with the request to the
 * repository's list query and returns the result in a CommandResult, replacing the base list
 * handler's flow. GetReadDAORepository only names the person repository for that base class.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Person.Queries;
using Person = Pelbefen.Domain.Entities.Users.Person;

namespace Pelbefen.BusinessLogic.Core.Person.QueryHandlers
{
    public class GetPersonForListDataQueryHandler : GetListQueryHandler<GetPersonForListDataQuery, Domain.Entities.Users.Person>, IRequestHandler<GetPersonForListDataQuery, ICommandResult>
    {
        private UserConditionalGroupService conditionalService;

        public GetPersonForListDataQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalService) : base(context, mapper)
        {
            this.conditionalService = conditionalService;
        }

        protected override IReadDAORepository<Domain.Entities.Users.Person> GetReadDAORepository()
        {
            return _context.PersonDAORepository;
        }

        public override async Task<ICommandResult> Handle(GetPersonForListDataQuery request, CancellationToken cancellationToken)
        {
            // Called with no argument here, whereas the Jira assignable list passes true.
            var accessLevels = await conditionalService.GetPersonDataAccessLevel();
            return new CommandResult(await _context.PersonDAORepository.GetAllForListAsync(request, accessLevels));
        }
    }
}
