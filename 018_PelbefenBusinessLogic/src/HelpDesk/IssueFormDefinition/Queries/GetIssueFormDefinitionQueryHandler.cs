/*
 * Passes the query's FormDefinitionId to the form definition repository and wraps whatever it
 * returns in a CommandResult.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueFormDefinition.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueFormDefinition.Queries
{
    /// <summary>
    /// Reads the issue type and category links of the form definition the query names.
    /// </summary>
    public class GetIssueFormDefinitionQueryHandler : IRequestHandler<GetIssueFormDefinitionQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetIssueFormDefinitionQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetIssueFormDefinitionQuery request, CancellationToken cancellationToken)
        {
            // No not-found check happens here; the repository's answer is returned as it is.
            return new CommandResult(await context.FormDefinitionRepository.GetIssueFormDefinitionAsync(request.FormDefinitionId));
        }
    }
}
