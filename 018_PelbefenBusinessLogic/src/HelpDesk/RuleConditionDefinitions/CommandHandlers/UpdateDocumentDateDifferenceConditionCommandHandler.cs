/*
 * Rebuilds a document date-difference condition from an update command and passes it to
 * UpdateConditionCommandHandler.Handle, which finds the stored row by id and rewrites its editable
 * fields. The left operand JSON lists the two attributes being subtracted and a per-side flag for
 * using the current time. The right operand JSON holds the threshold and time unit.
 */
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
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
        UpdateDocumentDateDifferenceConditionCommandHandler : UpdateConditionCommandHandler<UpdateDocumentDateDifferenceConditionCommand>

    {
        public UpdateDocumentDateDifferenceConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdateDocumentDateDifferenceConditionCommand request,
            CancellationToken cancellationToken)
        {
            // Because the serialized left operand is never empty, the stored left operand is
            // always overwritten. RuleId is filled in here, but the base does not copy it. The
            // null LeftOperandAttributeId clears the stored attribute id.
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
