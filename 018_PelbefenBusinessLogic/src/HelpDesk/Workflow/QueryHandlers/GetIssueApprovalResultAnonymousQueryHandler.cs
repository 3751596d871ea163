/*
 * Returns the result of an issue approval without a signed-in user. The approval is found either
 * from the query's ApprovalId or through a security token, and its result is returned as a
 * nullable flag.
 */
namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.QueryHandlers
{
    using MediatR;
    using Pelbefen.BusinessLogic.Common.Commands;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Web.DTO.Common.Commands;
    using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;
    using System.Linq;

    public class GetIssueApprovalResultAnonymousQueryHandler : IRequestHandler<GetIssueApprovalResultAnonymousQuery, ICommandResult>
    {
        private DAOContext context;

        public GetIssueApprovalResultAnonymousQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetIssueApprovalResultAnonymousQuery request, CancellationToken cancellationToken)
        {
            // This id is used only when no token is given.
            var approvalId = request.ApprovalId;

            // A non-empty token takes priority and replaces the given ApprovalId.
            if (!string.IsNullOrEmpty(request.Token))
            {
                // The token record is read without tracking, and its id is used to find the
                // approval linked to it.
                var accessToken = await this.context.SecurityTokenRepository.GetTokeByValueAsNoTracking(request.Token);
                approvalId = await this.context.IssueApprovalRepository.GetApprovalIdByToken(accessToken.Id);
            }

            // The result stays null when no approval id is known.
            bool? result = default;
            if (approvalId.HasValue)
                result = await this.context.IssueApprovalRepository.GetApprovalResult(approvalId.Value);

            // The result is always OK and holds one nullable bool: true, false, or null when there
            // is no result.
            return new CommandResult()
            {
                Data = new bool?[] { result }.ToList(),
                CommandStatus = Utilities.ResultStatus.OK,
            };
        }
    }
}
