/*
 * Returns the ids on the path from the given organizational structures to the root, using the
 * structures repository.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationalStructure.Commands;

namespace Pelbefen.BusinessLogic.Core.OrganizationalStructure.CommandHandlers
{
    public class GetPathToRootCommandHandler : IRequestHandler<GetPathToRootCommand, ICommandResult>
    {
        private readonly DAOContext context;

        public GetPathToRootCommandHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetPathToRootCommand request, CancellationToken cancellationToken)
        {
            var path = await context.OrganizationalStructuresRepository.GetPathToRoot(request.Ids);
            // The list of ids is wrapped in a DataAccessResult before going into the
            // CommandResult.
            return new CommandResult(new DataAccessResult<List<Guid>>(path));
        }
    }
}
