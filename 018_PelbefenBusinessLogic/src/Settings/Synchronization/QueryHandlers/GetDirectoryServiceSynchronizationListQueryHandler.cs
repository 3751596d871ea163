/*
 * Binds the shared list-query handler to directory service synchronization entries.
 * GetReadDAORepository returns the context's DirectoryServiceSynchronization repository, and
 * Handle is overridden to read from that same repository directly.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.Settings.Synchronization.Queries;

namespace Pelbefen.BusinessLogic.Settings.Synchronization.QueryHandlers
{
    using Domain = Pelbefen.Domain.Entities.Synchronization;

    public class GetDirectoryServiceSynchronizationListQueryHandler : GetListQueryHandler<GetDirectoryServiceSynchronizationListQuery, Domain.DirectoryServiceSynchronization>
    {
        public GetDirectoryServiceSynchronizationListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.DirectoryServiceSynchronization> GetReadDAORepository()
        {
            return _context.DirectoryServiceSynchronization;
        }
        /// <summary>
        /// Returns every entry from GetAllAsync, called without a DataQuery and wrapped in a
        /// CommandResult; it uses neither the query's contents nor the cancellation token.
        /// </summary>
        public override async Task<ICommandResult> Handle(GetDirectoryServiceSynchronizationListQuery request, CancellationToken cancellationToken)
        {
            return new CommandResult(await _context.DirectoryServiceSynchronization.GetAllAsync());
        }
    }
}
