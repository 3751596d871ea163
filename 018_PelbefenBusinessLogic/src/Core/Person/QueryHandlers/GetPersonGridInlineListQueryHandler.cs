/*
 * Produces the in-line grid list of persons for the current user. Handle loads the person
 * data-access levels, passes them with the request to the repository's grid query and returns that
 * result in a CommandResult. It is a plain MediatR handler with no list-handler base, so it keeps
 * the context and the service in its own fields.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Person.Queries;

namespace Pelbefen.BusinessLogic.Core.Person.QueryHandlers
{
    public class GetPersonGridInlineListQueryHandler : IRequestHandler<GetPersonGridInlineListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly UserConditionalGroupService conditionalService;

        public GetPersonGridInlineListQueryHandler(
            DAOContext context,
            UserConditionalGroupService conditionalService)
        {
            this.context = context;
            this.conditionalService = conditionalService;
        }

        public async Task<ICommandResult> Handle(GetPersonGridInlineListQuery request, CancellationToken cancellationToken)
        {
            var accessLevels = await conditionalService.GetPersonDataAccessLevel();
            var dr = await context.PersonDAORepository.GetAllForGrid(request, accessLevels);
            return new CommandResult(dr);
        }
    }
}
