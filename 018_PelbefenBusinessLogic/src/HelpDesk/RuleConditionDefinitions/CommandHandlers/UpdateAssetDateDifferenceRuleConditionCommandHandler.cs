/*
 * Rebuilds an asset date-difference condition from an update command and sends it to
 * UpdateConditionCommandHandler.Handle. That method loads the stored row by id and overwrites its
 * editable fields. Both operands are JSON: the left one names the two date attributes being
 * subtracted and says, for each side, whether the current time is used instead; the right one
 * holds the threshold and its time unit.
 */
#region

using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;
using AutoMapper;

#endregion


namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class
        UpdateAssetDateDifferenceRuleConditionCommandHandler : UpdateConditionCommandHandler<UpdateAssetDateDifferenceConditionCommand>
       
    {
        public UpdateAssetDateDifferenceRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdateAssetDateDifferenceConditionCommand request,
            CancellationToken cancellationToken)
        {
            // Serializing an object never gives an empty string, so the base always replaces the
            // stored left operand. RuleId is set here, but the base does not copy it.
            // LeftOperandAttributeId stays null, so the stored value is cleared.
            var useCaseResult = new RuleConditionDefinition
            {
                Id = request.Id,
                Name = request.Name,
                LeftOperandValue = JsonConvert.SerializeObject(new DateDifferenceLeftArgumentConditionParams
                {
                    LeftSubstractionAttributeId = request.LeftSubstractionAttributeId,
                    LeftSubstractionAttributeDateTimeNow = request.LeftSubstractionAttributeDateTimeNow,
                    RightSubstractionAttributeId = request.RightSubstractionAttributeId,
                    RightSubstractionAttributeDateTimeNow = request.RightSubstractionAttributeDateTimeNow
                }),
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new DateDifferenceRightArgumentConditionParams
                {
                    ThresholdValue = request.ThresholdValue,
                    TimeUnit = request.TimeUnit
                }),
                RuleId = request.RuleId,
            };

            return await Handle(useCaseResult, cancellationToken);
        }
    }
}
