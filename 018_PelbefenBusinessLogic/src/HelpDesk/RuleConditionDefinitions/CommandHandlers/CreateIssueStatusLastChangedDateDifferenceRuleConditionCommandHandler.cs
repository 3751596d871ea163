/*
 * Creates a date-difference condition of type IssueStatusLastChangeDateDifference, and it stores
 * JSON in both operands instead of a field name. The left operand records the two sides of a
 * subtraction, LeftSubstractionAttributeDateTimeNow and RightSubstractionFieldName. The right
 * operand records the threshold and its time unit. The finished definition then goes, with its
 * parent link, to the inherited Handle overload.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class CreateIssueStatusLastChangedDateDifferenceRuleConditionCommandHandler : CreateConditionCommandHandler<CreateIssueStatusLastChangedDateDifferenceRuleConditionCommand>
    {
        public CreateIssueStatusLastChangedDateDifferenceRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateIssueStatusLastChangedDateDifferenceRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // Unlike the other handlers here, LeftOperandValue is not a plain name. It holds a
            // serialized DateDifferenceLeftArgumentConditionParams object, so both subtraction
            // sides travel in one column, while the threshold and TimeUnit share the right
            // operand's JSON. Each value is copied from the command without checks.
            var source = new RuleConditionDefinition
            {
                Name = request.Name,
                LeftOperandValue = JsonConvert.SerializeObject(new DateDifferenceLeftArgumentConditionParams
                {
                    LeftSubstractionAttributeDateTimeNow = request.LeftSubstractionAttributeDateTimeNow,
                    RightSubstractionFieldName = request.RightSubstractionFieldName,
                }),
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new DateDifferenceRightArgumentConditionParams
                {
                    ThresholdValue = request.ThresholdValue,
                    TimeUnit = request.TimeUnit
                }),
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueStatusLastChangeDateDifference
            };

            return await Handle(source, request.ParentConditionId, request.ParentConditionResult, cancellationToken);

        }
    }
}
