/*
 * Fetches a single domain controller through the shared get handler, reading from the context's
 * domain controller repository. Unlike the list handlers, this class applies no access-level
 * filtering of its own.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Web.DTO.Settings.DomainController.Queries;

namespace Pelbefen.BusinessLogic.Settings.DomainController.QueryHandlers
{
    public class GetDomainControllerQueryHandler : GetQueryHandler<GetDomainControllerQuery, Domain.Entities.DataSources.DomainController>
    {
        public GetDomainControllerQueryHandler(DAOContext context, IMapper mapper)
            : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.DataSources.DomainController> GetReadDAORepository()
        {
            return _context.DomainControllerRepository;
        }
    }
}
