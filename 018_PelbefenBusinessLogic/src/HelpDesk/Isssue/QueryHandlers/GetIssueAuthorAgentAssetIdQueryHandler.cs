/*
 * Returns the asset id linked to the author agent of one issue, as a one-element list with status
 * OK.
 */
using MediatR;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Isssue.QueryHandlers;

public class GetIssueAuthorAgentAssetIdQueryHandler(DAOContext context) : IRequestHandler<GetIssueAuthorAgentAssetIdQuery, ICommandResult>
{
    private DAOContext context = context;

    public async Task<ICommandResult> Handle(GetIssueAuthorAgentAssetIdQuery request, CancellationToken cancellationToken)
    {
        Guid? result = await context.IssueRepository.GetIssueAuthorAgentAssetId(request.IssueId);

        // Guid.Empty is turned into null, so callers see null whether the repository returned null
        // or an empty Guid.
        return new CommandResult()
        {
            Data = new List<Guid?> { result == Guid.Empty ? null : result },
            CommandStatus = ResultStatus.OK
        };
    }
}
