/*
 * Builds a help-desk rule condition entity from a
 * CreateIssuePersonHasAnySubordinatesRuleConditionCommand and passes it to the inherited Handle
 * overload of CreateConditionCommandHandler, together with the parent condition id and parent
 * result taken from the command. The operator is fixed rather than read from the command. The
 * command's person flag travels only inside the JSON right operand, and the left operand attribute
 * id is copied straight across.
 */
using AutoMapper;

using MediatR;

using Newtonsoft.Json;

using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinition.CommandHandlers
{
    public class CreateIssuePersonHasAnySubordinatesRuleConditionCommandHandler(
        DAOContext context,
        IMapper mapper) : CreateConditionCommandHandler<CreateIssuePersonHasAnySubordinatesRuleConditionCommand>(context, mapper)
    {
        public override async Task<ICommandResult> Handle(CreateIssuePersonHasAnySubordinatesRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // nameof yields only the final identifier, so the stored left operand is the bare
            // string IssuePersonHasAnySubordinates. The condition type enum is stored as its
            // integer value, so renumbering that enum changes what new rows hold.
            Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition ruleCondition =
                new()
                {
                    Name = request.Name,
                    LeftOperandValue = nameof(RuleConditionConstants.LeftOperands.IssuePersonHasAnySubordinates),
                    Operator = "IS",
                    RightOperandValue = JsonConvert.SerializeObject(new IssuePersonHasAnySubordinatesConditionParams() { PersonAssignToIssueInContext = request.PersonAssignToIssueInContext }),
                    RuleId = request.RuleId,
                    ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssuePersonHasAnySubordinates,
                    LeftOperandAttributeId = request.LeftOperandAttributeId,
                };

            // The parent id and result pass through unchanged, and the base overload's result is
            // returned as is.
            return await Handle(ruleCondition, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
