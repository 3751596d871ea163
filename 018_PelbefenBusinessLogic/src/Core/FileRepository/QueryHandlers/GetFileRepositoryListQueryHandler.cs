/*
 * Lists FileRepository records through the generic GetListQueryHandler, which does all the
 * querying; this class only names the repository to read.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Resources;
using Pelbefen.Web.DTO.Core.FileRepository.Queries;

namespace Pelbefen.BusinessLogic.Core.FileRepository.QueryHandlers
{
    /// <summary>
    /// Implementation of logic for getting a list of FileRepositories.
    /// </summary>
    public class GetFileRepositoryListQueryHandler : GetListQueryHandler<GetFileRepositoryListQuery, Domain.Entities.Resources.FileRepository>
    {
        public GetFileRepositoryListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {

        }

        /// <summary>
        /// The base handler reads through what this returns, which is bound to the context passed
        /// to the constructor.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.Resources.FileRepository> GetReadDAORepository()
        {
            return _context.FileRepositoryDAORepository;
        }
    }
}
