/*
 * Lists the child organizational structures under a parent. Only the structures the current user
 * may see are returned. The user's access level for organizational structures comes from
 * UserConditionalGroupService. The repository applies that level together with the request's
 * paging and filters, the parent id and the include-disabled flag, so all the filtering happens in
 * the repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationalStructure.Queries;

namespace Pelbefen.BusinessLogic.Core.OrganizationalStructure.QueryHandlers
{
    public class GetChildOrganizationalStructureListQueryHandler : GetListQueryHandler<GetChildOrganizationalStructureListQuery, Domain.Entities.Organizations.OrganizationalStructure>
    {
        private readonly UserConditionalGroupService conditionalGroupService;

        public GetChildOrganizationalStructureListQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalGroupService) : base(context, mapper)
        {
            this.conditionalGroupService = conditionalGroupService;
        }

        protected override IReadDAORepository<Domain.Entities.Organizations.OrganizationalStructure> GetReadDAORepository()
        {
            return _context.OrganizationalStructuresRepository;
        }

        public override async Task<ICommandResult> Handle(GetChildOrganizationalStructureListQuery request, CancellationToken cancellationToken)
        {
            // The access level has to be resolved before the query runs, because the repository
            // filters by it.
            var organizationalStructureDataAccessLevel = await conditionalGroupService.GetOrganizationalStructureDataAccessLevel(true);

            // The request is also the data query. IncludeDiabled decides whether disabled
            // structures are included in the children returned.
            var result = await _context.OrganizationalStructuresRepository.GetAllChildOrganizationalStructureAsync(request, request.ParentId, request.IncludeDiabled, organizationalStructureDataAccessLevel);

            return new CommandResult(result);
        }
    }
}
