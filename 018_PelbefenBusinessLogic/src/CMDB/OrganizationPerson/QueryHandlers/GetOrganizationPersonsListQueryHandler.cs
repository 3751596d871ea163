/*
 * Lists organization person records along one of two paths. When the query names a person, the
 * repository's GetAllForPersonAsync is called with that id and the whole request. Otherwise, the
 * generic list handling from the base class runs against OrganizationPersonRepository, which is
 * the read repository returned here.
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
    /// Obsługuje zapytanie pobrania listy osób w organizacjach.
    /// </summary>
    public class GetOrganizationPersonsListQueryHandler : GetListQueryHandler<GetOrganizationPersonsListQuery, Pelbefen.Domain.Entities.Organizations.OrganizationPerson>, MediatR.IRequestHandler<Pelbefen.Web.DTO.Core.OrganizationPerson.Queries.GetOrganizationPersonsListQuery, Pelbefen.Web.DTO.Common.Commands.ICommandResult>
    {
        public GetOrganizationPersonsListQueryHandler(
            DAOContext context,
            IMapper mapper)
            : base(context, mapper)
        {

        }

        protected override IReadDAORepository<Pelbefen.Domain.Entities.Organizations.OrganizationPerson> GetReadDAORepository()
        {
            return _context.OrganizationPersonRepository;
        }


        public override async Task<ICommandResult> Handle(GetOrganizationPersonsListQuery request, CancellationToken cancellationToken)
        {
            // A set PersonId takes precedence over the base path. The request itself is still
            // passed along, so its other fields also reach GetAllForPersonAsync.
            if (request.PersonId != null)
            {
                var data = await _context.OrganizationPersonRepository.GetAllForPersonAsync(request.PersonId.Value, request);
                return new CommandResult(data);
            }
            else
            {
                // Only a null PersonId reaches this path, where the inherited list handling reads
                // through GetReadDAORepository.
                return await base.Handle(request, cancellationToken);
            }
        }
    }
}
