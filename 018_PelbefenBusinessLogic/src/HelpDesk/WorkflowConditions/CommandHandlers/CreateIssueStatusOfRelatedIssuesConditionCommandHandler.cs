/*
 * Creates a workflow condition on the statuses of issues related to an issue, storing the chosen
 * status ids as JSON in the right operand. The left operand is a fixed path instead of the
 * request's field name, and the condition type is fixed, before the entity and the request go to
 * the base handler's Handle overload.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers
{
    using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;
    public class CreateIssueStatusOfRelatedIssuesConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueStatusOfRelatedIssuesWorkflowConditionCommand>
    {
        public CreateIssueStatusOfRelatedIssuesConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateIssueStatusOfRelatedIssuesWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // IssueStatusIds is serialized through IssueStatusOfRelatedIssuesConditionParams, not
            // the plain issue status params, so the stored JSON follows that type's shape.
            var entity = new WorkflowCondition
            {
                Name = request.Name,
                LeftOperandValue = "IssueStatusOfRelatedIssues.Id", //For computed property is better to use just the inner property because compute values come from other DB.
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new BusinessLogic.Services.HelpDesk.RuleConditions.IssueStatusOfRelatedIssuesConditionParams
                {
                    IssueStatusIds = request.IssueStatusIds
                }),
                WorkflowId = request.WorkflowId,
                ConditionKind = (int)request.ConditionKind,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueStatusOfRelatedIssues,
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled,
            };
            // The built entity and the original request go to the inherited Handle overload, whose
            // result is returned.
            return await Handle(entity, request, cancellationToken);
        }


    }
}
