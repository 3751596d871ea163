/*
 * Returns an issue's external key as the only element of a string list in CommandResult.Data. It
 * first checks that the caller has Read access to the issue.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers
{
    public class GetIssueExternalKeyQueryHandler : IRequestHandler<GetIssueExternalKeyQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly DataPermissionService dataPermissionService;

        public GetIssueExternalKeyQueryHandler(DAOContext context, DataPermissionService dataPermissionService)
        {
            this.context = context;
            this.dataPermissionService = dataPermissionService;
        }

        public async Task<ICommandResult> Handle(GetIssueExternalKeyQuery request, CancellationToken cancellationToken)
        {
            // This handler requires only AccessLevel.Read, whereas the issue command handlers call
            // the check without naming a level. A denied caller gets Forbidden.
            if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId, AccessLevel.Read))
                return new CommandResult(Utilities.ResultStatus.Forbidden);

            // Whatever the repository returns for the key, including null, is placed in the list
            // unchanged.
            var data = await context.IssueRepository.GetIssueExternalKey(request.IssueId);

            // The list always holds exactly one entry, so callers read the key from the first
            // element.
            return new CommandResult()
            {
                Data = new List<string>()
                {
                    data
                },
                CommandStatus = Utilities.ResultStatus.OK
            };
        }
    }
}
