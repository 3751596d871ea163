/*
 * Serves the inline-list form of the domain controller list, replacing the base list handling.
 * Like the full list handler, it first obtains the caller's domain controller access level from
 * the conditional group service. It then calls the repository's GetAllForListAsync instead of
 * GetAllAsync and wraps the result.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.DomainController.Queries;

namespace Pelbefen.BusinessLogic.Settings.DomainController.QueryHandlers
{
    public class GetDomainControllersListInlineListQueryHandler : GetListQueryHandler<GetDomainControllersListInlineListQuery, Domain.Entities.DataSources.DomainController>, IRequestHandler<GetDomainControllersListInlineListQuery, ICommandResult>
    {
        private readonly UserConditionalGroupService conditionalGroupService;
        public GetDomainControllersListInlineListQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalGroupService) : base(context, mapper)
        {
            this.conditionalGroupService = conditionalGroupService;
        }

        public async override Task<ICommandResult> Handle(GetDomainControllersListInlineListQuery request, CancellationToken cancellationToken)
        {
            // The level must be read before the query, since the repository filters by it.
            var dataAccessLevel = await conditionalGroupService.GetDomainControllerDataAccessLevel();
            return new CommandResult(await _context.DomainControllerRepository.GetAllForListAsync(request, dataAccessLevel));
        }
        /// <summary>
        /// Provided for the shared handler's contract; Handle above reads the repository directly.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.DataSources.DomainController> GetReadDAORepository()
        {
            return _context.DomainControllerRepository;
        }
    }
}
