/*
 * Converts a CreateIssueWorkflowStageRuleConditionCommand into a rule condition entity whose left
 * operand is a literal dotted path. Its right operand is the workflow stage id list serialized as
 * JSON. The entity goes to the inherited Handle overload together with the parent condition id and
 * parent result.
 */
using AutoMapper;

using MediatR;

using Newtonsoft.Json;

using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinition.CommandHandlers
{
    public class CreateIssueWorkflowStageConditionCommandHandler(
        DAOContext context,
        IMapper mapper) : CreateConditionCommandHandler<CreateIssueWorkflowStageRuleConditionCommand>(context, mapper)
    {
        public override async Task<ICommandResult> Handle(CreateIssueWorkflowStageRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // The operator is taken from the command unchanged. RuleId and the integer value of
            // the condition type enum tie the new condition to its rule and kind.
            Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition ruleCondition =
                new()
                {
                    Name = request.Name,
                    LeftOperandValue = "IssueWorkflowStage.Id",
                    Operator = request.Operator,
                    RightOperandValue = JsonConvert.SerializeObject(new IssueWorkflowStageConditionParams() { IssueWorkflowStageIds = request.IssueWorkflowStageIds }),
                    RuleId = request.RuleId,
                    ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueWorkflowStage,
                };

            // The parent linkage comes straight from the command, and the base overload's result
            // is returned.
            return await Handle(ruleCondition, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
