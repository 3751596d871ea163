/*
 * Lists the organizational structures under a given parent within one organization. Unlike the
 * other list handlers here, it applies no user access level. It passes the organization id, the
 * parent id and the request itself to the repository and wraps the returned result as it is.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationalStructure.Queries;

namespace Pelbefen.BusinessLogic.Core.OrganizationalStructure.QueryHandlers
{
    public class GetOrganizationParentOrganizationalStructuresListQueryHandler : GetListQueryHandler<GetOrganizationParentOrganizationalStructuresListQuery, Domain.Entities.Organizations.OrganizationalStructure>, IRequestHandler<GetOrganizationParentOrganizationalStructuresListQuery, ICommandResult>
    {
        public GetOrganizationParentOrganizationalStructuresListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.Organizations.OrganizationalStructure> GetReadDAORepository()
        {
            return _context.OrganizationalStructuresRepository;
        }

        public override async Task<ICommandResult> Handle(GetOrganizationParentOrganizationalStructuresListQuery request, CancellationToken cancellationToken)
        {
            // The request goes in as the data query, so its paging and filters apply alongside the
            // two ids.
            var commandResult = await _context.OrganizationalStructuresRepository.GetAllByOrganizationIdParentId(request.OrganizationId, request.ParentId, request);

            return new CommandResult(commandResult);
        }
    }
}
