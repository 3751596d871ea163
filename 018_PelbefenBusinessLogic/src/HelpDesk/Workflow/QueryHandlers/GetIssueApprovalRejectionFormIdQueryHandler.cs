/*
 * Finds the rejection form id for an issue approval. The parameters stored on the workflow
 * approval are used first, and when there are none the form id stored on the issue approval is
 * used.
 */
namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.QueryHandlers
{
    using MediatR;
    using Pelbefen.BusinessLogic.Common.Commands;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Web.DTO.Common.Commands;
    using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;
    using Pelbefen.Shared.Workflow;
    using System.Linq;

    public class GetIssueApprovalRejectionFormIdQueryHandler : IRequestHandler<GetIssueApprovalRejectionFormIdQuery, ICommandResult>
    {
        private DAOContext context;

        public GetIssueApprovalRejectionFormIdQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetIssueApprovalRejectionFormIdQuery request, CancellationToken cancellationToken)
        {
            Guid? formId = default;

            // These parameters arrive as a JSON string, which may be null or empty.
            var issueApprovalParams = await this.context.WorkflowApprovalRepository.GetWorkflowApprovalParams(request.IssueApprovalId);
            if (!string.IsNullOrEmpty(issueApprovalParams))
            {
                // Non-empty parameters are deserialized, and only their RejectionFormId is kept;
                // it may itself be null.
                formId = Newtonsoft.Json.JsonConvert.DeserializeObject<WorkflowApprovalParameters>(issueApprovalParams).RejectionFormId;
            }
            else
            {
                // Without parameters, the form id comes from the issue approval record.
                formId = await this.context.IssueApprovalRepository.GetApprovalRejectionFormId(request.IssueApprovalId);
            }


            // The result is always OK and holds one element, which may be null.
            return new CommandResult()
            {
                Data = new[] { formId }.ToList(),
                CommandStatus = Utilities.ResultStatus.OK,
            };
        }
    }
}
