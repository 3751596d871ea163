/*
 * Answers whether a person observes an issue by asking the issue repository directly, with no
 * permission check.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using MediatR;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers
{
    public class CheckObservePersonIssueQueryHandler : IRequestHandler<CheckObservePersonIssueQuery, bool>
    {
        private readonly DAOContext _context;

        public CheckObservePersonIssueQueryHandler(DAOContext context)
        {
            _context = context;
        }

        public async Task<bool> Handle(CheckObservePersonIssueQuery request, CancellationToken cancellationToken)
        {
            // The repository's bool is returned unchanged instead of being wrapped in an
            // ICommandResult.
            return await _context.IssueRepository.IsPersonIsIssueObserver(request.IssueId, request.PersonId);
        }
    }
}
