/*
 * Two command handlers that build knowledge-base rule condition entities and pass each, with the
 * command's parent condition id and parent result, to the inherited Handle overload of
 * CreateConditionCommandHandler. The first is the only handler here whose left operand is itself
 * JSON rather than a name: it describes a subtraction between two date sources. Its right operand
 * holds the threshold and time unit to compare the difference against. The second stores a plain
 * nameof left operand and a serialized rating value.
 */
using AutoMapper;

using MediatR;

using Newtonsoft.Json;

using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinition.CommandHandlers
{
    /// <summary>
    /// Each side of the subtraction is given both an attribute id and a flag for using the current
    /// time, and the right operand carries the threshold.
    /// </summary>
    public class CreateKnowledgeBasePostDateDifferenceRuleConditionCommandHandler(
        DAOContext context,
        IMapper mapper) : CreateConditionCommandHandler<CreateKnowledgeBasePostDateDifferenceRuleConditionCommand>(context, mapper)
    {
        public override async Task<ICommandResult> Handle(CreateKnowledgeBasePostDateDifferenceRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // Both operands are serialized with Newtonsoft, so the stored left operand is a JSON
            // object of four values instead of an identifier. The command's operator then compares
            // the computed difference with ThresholdValue in TimeUnit.
            Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition ruleCondition =
                new()
                {
                    Name = request.Name,
                    LeftOperandValue = JsonConvert.SerializeObject(new DateDifferenceLeftArgumentConditionParams()
                    {
                        LeftSubstractionAttributeId = request.LeftSubstractionAttributeId,
                        LeftSubstractionAttributeDateTimeNow = request.LeftSubstractionAttributeDateTimeNow,
                        RightSubstractionAttributeId = request.RightSubstractionAttributeId,
                        RightSubstractionAttributeDateTimeNow = request.RightSubstractionAttributeDateTimeNow
                    }),
                    Operator = request.Operator,
                    RightOperandValue = JsonConvert.SerializeObject(new DateDifferenceRightArgumentConditionParams()
                    {
                        ThresholdValue = request.ThresholdValue,
                        TimeUnit = request.TimeUnit,
                    }),
                    RuleId = request.RuleId,
                    ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.KnowledgeBasePostDateDifference,
                };

            // The parent condition id and parent result are forwarded unchanged, and the base
            // overload's result is returned.
            return await Handle(ruleCondition, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }

    /// <summary>
    /// Stores a condition on a post's last rating value. The left operand is the bare identifier
    /// KnowledgeBasePostLastRateValue, and the right operand is the command's Value wrapped in
    /// KnowledgeBasePostLastRateValueConditionParams and serialized to JSON.
    /// </summary>
    public class CreateKnowledgeBasePostLastRateValueConditionCommandHandler(
        DAOContext context,
        IMapper mapper) : CreateConditionCommandHandler<CreateKnowledgeBasePostLastRateValueConditionCommand>(context, mapper)
    {
        public override async Task<ICommandResult> Handle(CreateKnowledgeBasePostLastRateValueConditionCommand request, CancellationToken cancellationToken)
        {
            // The operator is copied from the command. The condition type is stored as the integer
            // of the shared enum member.
            Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition ruleCondition =
                new()
                {
                    Name = request.Name,
                    LeftOperandValue = nameof(RuleConditionConstants.LeftOperands.KnowledgeBasePostLastRateValue),
                    Operator = request.Operator,
                    RightOperandValue = JsonConvert.SerializeObject(new KnowledgeBasePostLastRateValueConditionParams() { Value = request.Value }),
                    RuleId = request.RuleId,
                    ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.KnowledgeBasePostLastRateValue,
                };

            // Forwards the parent linkage and returns whatever the base overload produces.
            return await Handle(ruleCondition, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
