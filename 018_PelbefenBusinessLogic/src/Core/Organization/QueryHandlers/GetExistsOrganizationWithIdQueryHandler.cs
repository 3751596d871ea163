/*
 * Checks whether an organization with the requested id exists. It passes the id to the
 * organizations repository and returns the repository's boolean unchanged.
 */
using MediatR;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Core.Organization.Queries;

namespace Pelbefen.BusinessLogic.Core.Organization.QueryHandlers
{
    public class GetExistsOrganizationWithIdQueryHandler : IRequestHandler<GetExistsOrganizationWithIdQuery, bool>
    {
        private readonly DAOContext context;

        public GetExistsOrganizationWithIdQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<bool> Handle(GetExistsOrganizationWithIdQuery request, CancellationToken cancellationToken)
        {
            // No access-level filtering is applied here, unlike the by-type organization lookup.
            return await context.OrganizationsRepository.ExistsOrganizationWithIdQueryAsync(request.OrganizationId);
        }
    }
}
