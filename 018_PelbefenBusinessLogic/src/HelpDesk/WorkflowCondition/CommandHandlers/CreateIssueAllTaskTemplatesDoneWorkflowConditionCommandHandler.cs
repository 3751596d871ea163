/*
 * Builds a workflow condition of type IssueAllTaskTemplatesDone from the request. It then hands
 * the condition, together with the request, to the base handler's Handle overload.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowCondition.CommandHandlers;

public class CreateIssueAllTaskTemplatesDoneWorkflowConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueAllTaskTemplatesDoneWorkflowConditionCommand>
{
    public CreateIssueAllTaskTemplatesDoneWorkflowConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(CreateIssueAllTaskTemplatesDoneWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // The left operand is the fixed text IssueAllTaskTemplatesDone rather than a request
        // field. The request's single Value travels in the right operand as serialized
        // IssueAllTaskTemplatesDoneConditionParams, so that is where this condition's own setting
        // is stored. ConditionKind is cast from the request's enum to int, while ConditionType is
        // fixed for this handler.
        var item = new Domain.Entities.HelpDesk.Workflows.WorkflowCondition()
        {
            Name = request.Name,
            Operator = request.Operator,

            LeftOperandValue = "IssueAllTaskTemplatesDone",


            RightOperandValue = JsonConvert.SerializeObject(new IssueAllTaskTemplatesDoneConditionParams()
            {
                Value = request.Value
            }),

            WorkflowId = request.WorkflowId,
            ConditionKind = (int)request.ConditionKind,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAllTaskTemplatesDone,

            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,

            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        // The entity is not saved here; that is left to the base overload, which also receives the
        // request.
        return await Handle(item, request, cancellationToken);
    }
}
