/*
 * Builds a new rule condition on the remaining subscription time of an organization contract
 * billing rate. It hands the condition, together with the parent condition id and parent result,
 * to the inherited Handle overload and returns that overload's result.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;
using AutoMapper;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class
        CreateSubscriptionTimeRemainingConditionCommandHandler : CreateConditionCommandHandler<CreateSubscriptionTimeRemainingConditionCommand>
    {
        public CreateSubscriptionTimeRemainingConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateSubscriptionTimeRemainingConditionCommand request,
            CancellationToken cancellationToken)
        {

            // Threshold and unit go into one JSON right operand, so a request with ThresholdValue
            // 30 and some TimeUnit yields a single object holding both fields. The pair is stored
            // as sent with no range check here, the left operand is a fixed path string, and
            // ConditionType is the enum member as an int.
            var ruleConditionDefinition = new RuleConditionDefinition
            {
                Name = request.Name,
                LeftOperandValue = "OrganizationContractBillingRate.SubscriptionRemaining",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new SubscriptionTimeRemainingConditionParams()
                {
                    ThresholdValue = request.ThresholdValue,
                    TimeUnit = request.TimeUnit
                }),
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.SubscriptionTimeRemaining
            };

            return await Handle(ruleConditionDefinition, request.ParentConditionId,request.ParentConditionResult, cancellationToken);
        }
    }
}
