/*
 * Creates a rule condition entity from a CreateIssueRelatedPersonIsAbsentRuleConditionCommand and
 * delegates to the inherited Handle overload, passing the parent condition id and parent result
 * from the command. The command type here is resolved through the RuleConditionDefinition DTO
 * namespace rather than its Commands sub-namespace, which is why the using list differs from its
 * siblings.
 */
using AutoMapper;

using MediatR;

using Newtonsoft.Json;

using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinition.CommandHandlers
{
    public class CreateIssueRelatedPersonIsAbsentRuleConditionCommandHandler(
        DAOContext context,
        IMapper mapper) : CreateConditionCommandHandler<CreateIssueRelatedPersonIsAbsentRuleConditionCommand>(context, mapper)
    {
        public override async Task<ICommandResult> Handle(CreateIssueRelatedPersonIsAbsentRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // As with the subordinates handler, the operator is the fixed string IS, and the left
            // operand attribute id is copied from the command. The person-related flag is kept
            // only in the serialized right operand.
            Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition ruleCondition =
                new()
                {
                    Name = request.Name,
                    LeftOperandValue = nameof(RuleConditionConstants.LeftOperands.IssueRelatedPersonIsAbsent),
                    Operator = "IS",
                    RightOperandValue = JsonConvert.SerializeObject(new IssueRelatedPersonIsAbsentConditionParams() { PersonRelatedWithIssueInContext = request.PersonRelatedWithIssueInContext }),
                    RuleId = request.RuleId,
                    ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueRelatedPersonIsAbsent,
                    LeftOperandAttributeId = request.LeftOperandAttributeId,
                };

            // Returns the base overload's result.
            return await Handle(ruleCondition, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
