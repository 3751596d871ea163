/*
 * Fetches file repositories of a given type. When the query names a DralaDexId, it reads through a
 * context built for that id; otherwise it uses the injected context.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Resources;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FileRepository.Queries;

namespace Pelbefen.BusinessLogic.Core.FileRepository.QueryHandlers
{
    /// <summary>
    /// Implementation of logic for getting a FileRepository by the type of the FileRepository.
    /// </summary>
    public class GetFileRepositoryByTypeQueryHandler : GetQueryHandler<GetFileRepositoryByTypeQuery, Domain.Entities.Resources.FileRepository>
    {
        /// <summary>
        /// Builds the separate context used when the query carries its own DralaDexId.
        /// </summary>
        private readonly DAOContextFactory contextFactory;

        public GetFileRepositoryByTypeQueryHandler(DAOContext context, DAOContextFactory contextFactory, IMapper mapper): base(context, mapper)
        {
            this.contextFactory = contextFactory;
        }

        public override async Task<ICommandResult> Handle(GetFileRepositoryByTypeQuery request, CancellationToken cancellationToken)
        {
            // With a DralaDexId, the lookup runs on a new context that is disposed when this
            // branch returns. Without one, the injected context is used.
            if (request.DralaDexId.HasValue)
            {
                using var context = contextFactory.CreateContextForHorizon(request.DralaDexId.Value);
                return new CommandResult(await context.FileRepositoryDAORepository.GetByTypeAsync(request.Type));
            }
            return new CommandResult(await _context.FileRepositoryDAORepository.GetByTypeAsync(request.Type));
        }

        /// <summary>
        /// Returns the injected context's store for the base class; Handle above reaches the same
        /// repository directly.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.Resources.FileRepository> GetReadDAORepository()
        {
            return _context.FileRepositoryDAORepository;
        }
    }
}
