/*
 * Finds the issue action number configured on the workflow stage action behind a given issue
 * workflow stage action. The issue stage action is first resolved to its workflow stage action Id.
 * That action's JSON parameter string is then read and, when not empty, deserialized into
 * WorkflowStageActionParameters to take IssueAction. The result is a nullable int returned as the
 * only element of a list.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Shared.Workflow;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.QueryHandlers
{
    public class GetWorkflowStageActionIssueActionQueryHandler : IRequestHandler<GetWorkflowStageActionIssueActionQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly IMapper mapper;

        public GetWorkflowStageActionIssueActionQueryHandler(DAOContext context, IMapper mapper)
        {
            this.context = context;
            this.mapper = mapper;
        }

        public async Task<ICommandResult> Handle(GetWorkflowStageActionIssueActionQuery request, CancellationToken cancellationToken)
        {            
            int? result = null;
        
            // The parameters belong to the workflow stage action, so the issue-level Id from the
            // request has to be translated first.
            var workflowStageActionId = await context.IssueWorkflowStageActionRepository.GetWorkflowStageActionIdByIssueWorkflowStageActionId(request.IssueWorkflowStageActionId);

            var parametersString = await context.WorkflowStageActionRepository.GetStageActionParameters(workflowStageActionId.Value);

            // With a null or empty parameter string nothing is deserialized, so the list carries a
            // single null while the status stays OK.
            if (!string.IsNullOrEmpty(parametersString)) { 
                var parameters = JsonConvert.DeserializeObject<WorkflowStageActionParameters>(parametersString);
                result = parameters.IssueAction;
            }
        
            // The single int element is read by callers from the list rather than from a dedicated
            // field; OK is set even when the element is null.
            return new CommandResult()
            {
                Data = new List<int?>
                {
                    result
                },
                CommandStatus = Utilities.ResultStatus.OK
            };
        }
    }
}
