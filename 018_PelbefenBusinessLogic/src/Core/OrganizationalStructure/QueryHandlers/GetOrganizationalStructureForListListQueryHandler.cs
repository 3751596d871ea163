/*
 * Builds the list-view set of organizational structures for an organization and a parent. The
 * result is restricted by the current user's access level for organizational structures.
 * UserConditionalGroupService resolves that level, then the repository filters by organization,
 * parent and level using the request's data query. The outcome is returned unchanged inside a
 * CommandResult.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationalStructure.Queries;

namespace Pelbefen.BusinessLogic.Core.OrganizationalStructure.QueryHandlers
{
    public class GetOrganizationalStructureForListListQueryHandler : GetListQueryHandler<GetOrganizationalStructureForListListQuery, Domain.Entities.Organizations.OrganizationalStructure>, IRequestHandler<GetOrganizationalStructureForListListQuery, ICommandResult>
    {
        private readonly UserConditionalGroupService conditionalGroupService;

        public GetOrganizationalStructureForListListQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalGroupService) : base(context, mapper)
        {
            this.conditionalGroupService = conditionalGroupService;
        }

        protected override IReadDAORepository<Domain.Entities.Organizations.OrganizationalStructure> GetReadDAORepository()
        {
            return _context.OrganizationalStructuresRepository;
        }

        public override async Task<ICommandResult> Handle(GetOrganizationalStructureForListListQuery request, CancellationToken cancellationToken)
        {
            // The level is resolved first because the repository query below depends on it.
            var organizationalStructureDataAccessLevel = await conditionalGroupService.GetOrganizationalStructureDataAccessLevel(true);

            // The argument order differs from the child-structures call. Here the level comes
            // before the request.
            var commandResult = await _context.OrganizationalStructuresRepository.GetAllByOrganizationIdParentIdForList(request.OrganizationId, request.ParentId, organizationalStructureDataAccessLevel, request);

            return new CommandResult(commandResult);
        }
    }
}
