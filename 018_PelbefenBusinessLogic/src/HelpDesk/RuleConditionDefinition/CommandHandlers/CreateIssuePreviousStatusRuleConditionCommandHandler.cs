/*
 * Turns a CreateIssuePreviousStatusRuleConditionCommand into a rule condition entity and passes
 * it, with the command's parent condition id and parent result, to the inherited Handle overload.
 * The right operand is the command's status id list, wrapped in IssueStatusConditionParams and
 * serialized to JSON by Newtonsoft. Unlike the handlers that use nameof, the left operand here is
 * a literal dotted path.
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
    public class CreateIssuePreviousStatusRuleConditionCommandHandler(
        DAOContext context,
        IMapper mapper) : CreateConditionCommandHandler<CreateIssuePreviousStatusRuleConditionCommand>(context, mapper)
    {
        public override async Task<ICommandResult> Handle(CreateIssuePreviousStatusRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // The operator is copied from the command unchanged, so whatever string the caller
            // sends is what gets stored. No attribute id is set for this condition type.
            Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition ruleCondition =
                new()
                {
                    Name = request.Name,
                    LeftOperandValue = "IssuePreviousStatus.Id",
                    Operator = request.Operator,
                    RightOperandValue = JsonConvert.SerializeObject(new IssueStatusConditionParams() { IssueStatusIds = request.IssueStatusIds }),
                    RuleId = request.RuleId,
                    ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssuePreviousStatus,
                };

            // Returns the base overload's result without inspecting it.
            return await Handle(ruleCondition, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
