/*
 * Binds the shared single-item query handler to directory service synchronization entries. Context
 * and mapper go to the base, and GetReadDAORepository returns the context's
 * DirectoryServiceSynchronization repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Settings.Synchronization.Queries;

namespace Pelbefen.BusinessLogic.Settings.Synchronization.QueryHandlers
{
    using Domain = Pelbefen.Domain.Entities.Synchronization;

    public class GetDirectoryServiceSynchronizationQueryHandler : GetQueryHandler<GetDirectoryServiceSynchronizationQuery, Domain.DirectoryServiceSynchronization>
    {
        public GetDirectoryServiceSynchronizationQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.DirectoryServiceSynchronization> GetReadDAORepository()
        {
            return _context.DirectoryServiceSynchronization;
        }
    }
}
