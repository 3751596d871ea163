/*
 * Lists reservation conflicts by passing the whole request to the issue repository and returning
 * its result in a CommandResult, with no user or access-level context.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers
{
    public class GetReservationConflictListQueryHandler : IRequestHandler<GetReservationConflictListQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetReservationConflictListQueryHandler(DAOContext context)
        {
            this.context = context;
        }
        public async Task<ICommandResult> Handle(GetReservationConflictListQuery request, CancellationToken cancellationToken)
        {
            // All filtering inputs come from the request; no caller identity is passed.
            var result = await context.IssueRepository.GetReservationConflictAsync(request);
            return new CommandResult(result);
        }
    }
}
