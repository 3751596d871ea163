/*
 * Creates a condition on the remaining SLA time of an issue. The field name is the left operand,
 * and the threshold is serialized to JSON as the right operand. The definition is then sent with
 * its parent condition ID and result to the inherited Handle overload.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class CreateIssueSLATimeConditionCommandHandler : CreateConditionCommandHandler<CreateIssueSLARemainingTimeConditionCommand>
    {
        public CreateIssueSLATimeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateIssueSLARemainingTimeConditionCommand request, CancellationToken cancellationToken)
        {

            // The Contains test calls a method on FieldName, so a null FieldName throws before the
            // base Handle runs. For any non-null field name, the stored condition type is
            // IssueSLARemainingTime.
            var source = new RuleConditionDefinition
            {
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new SLARemainingTimeConditionParams
                {
                    ThresholdValue = request.ThresholdValue
                }),
                RuleId = request.RuleId,
                ConditionType = request.FieldName.Contains("Seconds") ? (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueSLARemainingTime : (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueSLARemainingTime
            };

            return await Handle(source, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
