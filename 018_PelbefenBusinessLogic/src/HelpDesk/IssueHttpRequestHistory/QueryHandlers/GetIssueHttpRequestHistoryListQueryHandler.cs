/*
 * Lists IssueHttpRequestHistory records through the shared GetListQueryHandler; this class
 * supplies only the repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.HelpDesk.IssueHttpRequestHistory.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueHttpRequestHistory.QueryHandlers
{
    public class GetIssueHttpRequestHistoryListQueryHandler : GetListQueryHandler<GetIssueHttpRequestHistoryListQuery, Domain.Entities.HelpDesk.IssueHttpRequestHistory>
    {
        public GetIssueHttpRequestHistoryListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        /// <summary>
        /// The base handler reads through whatever this returns, here the context's
        /// IssueHttpRequestHistoryRepository.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.HelpDesk.IssueHttpRequestHistory> GetReadDAORepository()
        {
            return _context.IssueHttpRequestHistoryRepository;
        }
    }
}
