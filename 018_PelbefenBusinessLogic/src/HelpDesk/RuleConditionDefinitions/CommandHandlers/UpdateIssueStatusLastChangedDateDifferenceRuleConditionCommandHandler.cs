/*
 * Updates a date-difference condition whose operands are both JSON. The left operand holds the two
 * subtraction arguments, and the right operand holds the threshold with its time unit. The model,
 * including RuleId, goes to the inherited Handle overload, and no lookup or conversion of the
 * values happens here.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;

public class UpdateIssueStatusLastChangedDateDifferenceRuleConditionCommandHandler(DAOContext context, IMapper mapper) : UpdateConditionCommandHandler<UpdateIssueStatusLastChangedDateDifferenceRuleConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(UpdateIssueStatusLastChangedDateDifferenceRuleConditionCommand request,
        CancellationToken cancellationToken)
    {
        var model = new RuleConditionDefinition()
        {
            Id = request.Id,
            Name = request.Name,
            LeftOperandValue = JsonConvert.SerializeObject(new DateDifferenceLeftArgumentConditionParams()
            {
                LeftSubstractionAttributeDateTimeNow = request.LeftSubstractionAttributeDateTimeNow,
                RightSubstractionFieldName = request.RightSubstractionFieldName
            }),
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new DateDifferenceRightArgumentConditionParams()
            {
                ThresholdValue = request.ThresholdValue,
                TimeUnit = request.TimeUnit
            }),
            RuleId = request.RuleId
        };

        return await Handle(model, cancellationToken);
    }
}
