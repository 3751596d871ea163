/*
 * Finds the form Id configured on the workflow stage action behind a given issue workflow stage
 * action. Two repository reads run in order: first the issue stage action is resolved to its
 * workflow stage action Id, then that action's parameter string is read. A non-empty string is
 * deserialized from JSON into WorkflowStageActionParameters, and its FormId becomes the single
 * element of the returned list.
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
    public class GetWorkflowStageActionFormIdQueryHandler : IRequestHandler<GetWorkflowStageActionFormIdQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly IMapper mapper;

        public GetWorkflowStageActionFormIdQueryHandler(DAOContext context, IMapper mapper)
        {
            this.context = context;
            this.mapper = mapper;
        }

        public async Task<ICommandResult> Handle(GetWorkflowStageActionFormIdQuery request, CancellationToken cancellationToken)
        {            
            Guid? result = null;
        
            // This first lookup is required because the parameters belong to the workflow stage
            // action, not to the issue-level action named in the request.
            var workflowStageActionId = await context.IssueWorkflowStageActionRepository.GetWorkflowStageActionIdByIssueWorkflowStageActionId(request.IssueWorkflowStageActionId);

            var parametersString = await context.WorkflowStageActionRepository.GetStageActionParameters(workflowStageActionId.Value);

            // A null or empty parameter string skips deserialization, so the list holds a single
            // null and the status is still OK.
            if (!string.IsNullOrEmpty(parametersString)) { 
                var parameters = JsonConvert.DeserializeObject<WorkflowStageActionParameters>(parametersString);
                result = parameters.FormId;
            }
        
            // The answer is wrapped in a one-element list with OK status, the same shape as the
            // issue workflow form lookup, so callers read the first element.
            return new CommandResult()
            {
                Data = new List<Guid?>
                {
                    result
                },
                CommandStatus = Utilities.ResultStatus.OK
            };
        }
    }
}
