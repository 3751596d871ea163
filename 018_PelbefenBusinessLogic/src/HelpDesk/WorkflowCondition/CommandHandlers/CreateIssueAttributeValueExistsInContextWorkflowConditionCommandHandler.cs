/*
 * Builds a workflow condition of type IssueAttributeValueExistsInContext. The attribute to test
 * goes in LeftOperandAttributeId and the context type in the right operand's JSON. The base
 * handler's Handle overload then takes over, receiving the request as well.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowCondition.CommandHandlers;

public class CreateIssueAttributeValueExistsInContextWorkflowConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueAttributeValueExistsInContextWorkflowConditionCommand>
{
    public CreateIssueAttributeValueExistsInContextWorkflowConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(CreateIssueAttributeValueExistsInContextWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // LeftOperandValue is always the literal IssueAttributeId here; the attribute itself is
        // identified by LeftOperandAttributeId. The only parameter is ContextType, serialized as
        // IssueAttributeValueExistsInContextConditionParams. ConditionKind and ConditionType are
        // both stored as ints, with the type fixed for this handler.
        var item = new Domain.Entities.HelpDesk.Workflows.WorkflowCondition()
        {
            Name = request.Name,
            LeftOperandValue = "IssueAttributeId",
            LeftOperandAttributeId = request.LeftOperandAttributeId,
            Operator = request.Operator,


            RightOperandValue = JsonConvert.SerializeObject(new IssueAttributeValueExistsInContextConditionParams()
            {
                ContextType = request.ContextType
            }),

            WorkflowId = request.WorkflowId,
            ConditionKind = (int)request.ConditionKind,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAttributeValueExistsInContext,
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,

            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        // Nothing is saved here; the base overload gets both the built entity and the request.
        return await Handle(item, request, cancellationToken);
    }
}
