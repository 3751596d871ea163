/*
 * Answers a MediatR query for one issue type looked up by code: it passes the query's
 * IssueTypeCode to the issue type repository's GetBySystemTypeCode and wraps whatever comes back
 * in a command result, without mapping it to a DTO.
 */
using MediatR;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueType.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IsssueType.QueryHandlers
{
    public class GetIssueTypeByCodeQueryHandler : IRequestHandler<GetIssueTypeByCodeQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetIssueTypeByCodeQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(
            GetIssueTypeByCodeQuery request,
            CancellationToken cancellationToken)
        {
            var result = await context.IssueTypeRepository
                .GetBySystemTypeCode(request.IssueTypeCode);

            return new Common.Commands.CommandResult(result);
        }
    }
}
