/*
 * Returns the paths from each given child structure up to the root. The result uses the same
 * repository call as GetPathToRootCommandHandler but is shaped differently.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationalStructure.Queries;

namespace Pelbefen.BusinessLogic.Core.OrganizationalStructure.QueryHandlers
{
    public class GetPathToRootListQueryHandler : GetListQueryHandler<GetPathToRootListQuery, Domain.Entities.Organizations.OrganizationalStructure>, IRequestHandler<GetPathToRootListQuery, ICommandResult>
    {
        public GetPathToRootListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.Organizations.OrganizationalStructure> GetReadDAORepository()
        {
            return _context.OrganizationalStructuresRepository;
        }

        public override async Task<ICommandResult> Handle(GetPathToRootListQuery request, CancellationToken cancellationToken)
        {
            var paths = await _context.OrganizationalStructuresRepository.GetPathToRoot(request.ChildIds);

            // Data holds the paths directly, without a DataAccessResult wrapper, and the status is
            // set explicitly to OK.
            var commandResult = new CommandResult
            {
                Data = paths,
                CommandStatus = ResultStatus.OK
            };

            return commandResult;
        }
    }
}
