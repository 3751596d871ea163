/*
 * Lists domain controllers filtered by the caller's data access level, replacing the base list
 * handling. It first asks the conditional group service for the domain controller access level. It
 * then passes the query and that level to the repository's GetAllAsync and wraps the result. The
 * base repository getter is still provided for the shared handler's contract.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.DomainController.Queries;

namespace Pelbefen.BusinessLogic.Settings.DomainController.QueryHandlers
{
    public class GetDomainControllerListQueryHandler : GetListQueryHandler<GetDomainControllersListQuery, Domain.Entities.DataSources.DomainController>, IRequestHandler<GetDomainControllersListQuery, ICommandResult>
    {
        private readonly UserConditionalGroupService conditionalGroupService;
        public GetDomainControllerListQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalGroupService) : base(context, mapper)
        {
            this.conditionalGroupService = conditionalGroupService;
        }
        protected override IReadDAORepository<Domain.Entities.DataSources.DomainController> GetReadDAORepository()
        {
            return _context.DomainControllerRepository;
        }

        /// <inheritdoc/>
        public async override Task<ICommandResult> Handle(GetDomainControllersListQuery request, CancellationToken cancellationToken)
        {
            // Fetched on every request before the repository is queried; the repository receives
            // the level together with the unchanged request.
            var accessLevel = await conditionalGroupService.GetDomainControllerDataAccessLevel();
            return new CommandResult(await _context.DomainControllerRepository.GetAllAsync(request, accessLevel));
        }
    }
}
