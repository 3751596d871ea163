/*
 * Reports whether any HTTP request history exists for an issue. The repository's AnyForIssue flag
 * is wrapped in a single AnyHttpRequestHistoryForIssueDto inside a DataAccessResult and returned.
 * The class implements the MediatR handler interface directly instead of deriving from the shared
 * handler bases, so it needs only the context.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueHttpRequestHistory;
using Pelbefen.Web.DTO.HelpDesk.IssueHttpRequestHistory.Queries;
using MediatR;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueHttpRequestHistory.QueryHandlers
{
    public class GetAnyHttpRequestHistoryForIssueQueryHandler : IRequestHandler<GetAnyHttpRequestHistoryForIssueQuery, ICommandResult>
    {
        /// <summary>
        /// irf is the injected context and the handler's only state; it is assigned once in the
        /// constructor.
        /// </summary>
        private DAOContext irf;

        public GetAnyHttpRequestHistoryForIssueQueryHandler(DAOContext context)
        {
            irf = context;
        }

        public async Task<ICommandResult> Handle(GetAnyHttpRequestHistoryForIssueQuery request, CancellationToken cancellationToken)
        {
            var anyHist = await irf.IssueHttpRequestHistoryRepository.AnyForIssue(request.IssueId);
            var data = new DataAccessResult<AnyHttpRequestHistoryForIssueDto>(new AnyHttpRequestHistoryForIssueDto { AnyHttpRequestHistory = anyHist });
            // The one-item result is marked as page 0.
            data.SetPage(0);
            return new CommandResult(data);

        }
    }
}
