/*
 * Serves the in-line grid list of organizations, filtered by the current user's organization
 * data-access levels. Handle replaces the base list handler's flow: it fetches the levels from the
 * conditional group service, passes them with the request to the repository's grid query and
 * returns that result unchanged.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Organization.Queries;

namespace Pelbefen.BusinessLogic.Core.Organization.QueryHandlers
{
    public class GetOrganizationsGridInLineListQueryHandler : GetListQueryHandler<GetOrganizationsGridInLineListQuery, Domain.Entities.Organizations.Organization>, IRequestHandler<GetOrganizationsGridInLineListQuery, ICommandResult>
    {
        private readonly UserConditionalGroupService conditionalGroupService;

        public GetOrganizationsGridInLineListQueryHandler(DAOContext context,
            IMapper mapper,
            UserConditionalGroupService conditionalGroupService) : base(context, mapper)
        {
            this.conditionalGroupService = conditionalGroupService;
        }

        /// <summary>
        /// Supplies the repository the GetListQueryHandler base reads from; Handle here calls
        /// OrganizationsRepository directly instead.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.Organizations.Organization> GetReadDAORepository()
        {
            return _context.OrganizationsRepository;
        }

        public override async Task<ICommandResult> Handle(GetOrganizationsGridInLineListQuery request, CancellationToken cancellationToken)
        {
            var organizationAccessLevels = await conditionalGroupService.GetOrganizationDataAccessLevel();
            var list = await _context.OrganizationsRepository.GetAllForGridAsync(request, organizationAccessLevels);
            return new CommandResult(list);
        }
    }
}
