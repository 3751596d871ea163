/*
 * Answers a query for a single organization type by ID. Lookup and result handling come from the
 * inherited GetQueryHandler, and this class only names the repository to read from, the context's
 * OrganizationTypesRepository. No access check, filtering or extra loading is added here.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Web.DTO.Core.OrganizationType.Queries;

namespace Pelbefen.BusinessLogic.CMDB.OrganizationType.QueryHandlers
{
    /// <summary>
    /// Handler for getting an organization type by its ID.
    /// </summary>
    public class GetOrganizationTypeQueryHandler : GetQueryHandler<GetOrganizationTypeQuery, Domain.Entities.Organizations.OrganizationType>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetOrganizationTypeQueryHandler"/> class.
        /// </summary>
        /// <param name="context">The data access context used to manage entity data.</param>
        /// <param name="mapper">The AutoMapper instance for object-to-object mapping.</param>
        public GetOrganizationTypeQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Gets the read-only DAO repository for organization types.
        /// </summary>
        /// <returns>An <see cref="IReadDAORepository{OrganizationType}"/> instance.</returns>
        protected override IReadDAORepository<Domain.Entities.Organizations.OrganizationType> GetReadDAORepository()
        {
            // The context's OrganizationTypesRepository is returned as it is, with no query
            // options or conditions applied in this handler.
            return _context.OrganizationTypesRepository;
        }
    }
}
