/*
 * Builds a date-difference SLA condition in which both operands are JSON rather than plain values.
 * The left operand describes a subtraction: an attribute id for each side, each paired with a
 * DateTimeNow flag. The right operand holds the threshold and its time unit. No attribute is
 * loaded and LeftOperandAttributeId is not set. The finished entity goes to the inherited Handle
 * overload, whose result is returned.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.SLACondition.CommandHandlers
{
    public class CreateIssueDateDifferenceSLAConditionCommandHandler : CreateSLAConditionCommandHandler<CreateIssueDateDifferenceSLAConditionCommand>
    {
        public CreateIssueDateDifferenceSLAConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Unlike the other handlers, the left operand here is a serialized object and not a path
        /// or a field name. Code that reads LeftOperandValue for this condition type must therefore
        /// deserialize it.
        /// </summary>
        public override async Task<ICommandResult> Handle(CreateIssueDateDifferenceSLAConditionCommand request, CancellationToken cancellationToken)
        {
            var condition = new Pelbefen.Domain.Entities.HelpDesk.SLACondition
            {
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
                SLADefinitionId = request.SLADefinitionId,
                ActionType = request.ActionType,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.SLAConditionType.DateDifference,
            };

            // The DateDifference enum value, cast to int, tells a reader which params types to use
            // for both operands.
            return await Handle(condition, cancellationToken);
        }
    }
}
