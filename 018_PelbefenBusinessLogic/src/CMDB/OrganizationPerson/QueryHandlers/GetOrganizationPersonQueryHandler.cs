/*
 * Serves a single organization person record through the generic GetQueryHandler. The only
 * specific part is choosing OrganizationPersonRepository as the read repository. Handle passes the
 * call unchanged to the base, so the result is whatever the base handler builds from that
 * repository.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationPerson.Queries;

namespace Pelbefen.BusinessLogic.CMDB.OrganizationPerson.QueryHandlers
{
    /// <summary>
    /// Obsługuje zapytanie pobrania osoby w organizacji.
    /// </summary>
    public class GetOrganizationPersonQueryHandler : GetQueryHandler<GetOrganizationPersonQuery, Pelbefen.Domain.Entities.Organizations.OrganizationPerson>
    {
        public GetOrganizationPersonQueryHandler(
            DAOContext context,
            IMapper mapper)
            : base(context, mapper)
        {

        }

        /// <summary>
        /// The base handler reads through whatever this returns, so swapping the repository changes
        /// what the query reads.
        /// </summary>
        protected override IReadDAORepository<Pelbefen.Domain.Entities.Organizations.OrganizationPerson> GetReadDAORepository()
        {
            return _context.OrganizationPersonRepository;
        }

        public override Task<ICommandResult> Handle(GetOrganizationPersonQuery request, CancellationToken cancellationToken)
        {
            // Calling base with the same arguments keeps the behaviour identical to the inherited
            // Handle.
            return base.Handle(request, cancellationToken);
        }


    }
}
