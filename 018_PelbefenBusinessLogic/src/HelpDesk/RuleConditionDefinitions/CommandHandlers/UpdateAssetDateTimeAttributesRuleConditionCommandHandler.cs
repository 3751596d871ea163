/*
 * Rebuilds an asset condition that compares one date-time attribute with a specified value and
 * passes it to UpdateConditionCommandHandler.Handle. That method loads the stored condition by id,
 * overwrites its editable fields and returns NotFound for an unknown id.
 */
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Settings;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;
using Pelbefen.Shared;
using AutoMapper;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class
        UpdateAssetDateTimeAttributesRuleConditionCommandHandler: UpdateConditionCommandHandler<UpdateAssetDateTimeAttributesConditionCommand>

    {
        public UpdateAssetDateTimeAttributesRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdateAssetDateTimeAttributesConditionCommand request,
            CancellationToken cancellationToken)
        {
            // The left operand JSON carries only LeftSubstractionAttributeId, and the right one
            // carries only SpecifiedValue. Serialized JSON is never empty, so the stored left
            // operand is always replaced. LeftOperandAttributeId stays null here, so the base copy
            // clears it on the stored row.
            var useCaseResult = new RuleConditionDefinition
            {
                Id = request.Id,
                Name = request.Name,
                LeftOperandValue = JsonConvert.SerializeObject(new DateTimeAttributesLeftArgumentConditionParams
                {
                    LeftSubstractionAttributeId = request.LeftSubstractionAttributeId
                }),
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new DateTimeAttributesRightArgumentConditionParams
                {
                    SpecifiedValue = request.SpecifiedValue,
                }),
                RuleId = request.RuleId,
            };

            return await Handle(useCaseResult, cancellationToken);

        }
    }
}
