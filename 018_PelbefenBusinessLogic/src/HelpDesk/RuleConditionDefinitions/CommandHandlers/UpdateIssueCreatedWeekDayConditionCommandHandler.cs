/*
 * Creates a RuleConditionDefinition from an UpdateIssueCreatedWeekDayConditionCommand and forwards
 * it to the inherited entity-based Handle overload, returning that result unchanged. FieldName and
 * LeftOperandAttributeId form the left side. The selected WeekDays are serialized as
 * IssueCreatedWeekDayConditionParams into the right operand, and RuleId is also taken from the
 * request.
 */
using AutoMapper;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class UpdateIssueCreatedWeekDayConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssueCreatedWeekDayConditionCommand>
    {

        public UpdateIssueCreatedWeekDayConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public async override Task<ICommandResult> Handle(UpdateIssueCreatedWeekDayConditionCommand request, CancellationToken cancellationToken)
        {
            // The whole WeekDays collection becomes one JSON string in RightOperandValue, so
            // replacing the selection overwrites the previous list entirely.
            var entity = new RuleConditionDefinition()
            {
                Id = request.Id,
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                LeftOperandAttributeId = request.LeftOperandAttributeId,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueCreatedWeekDayConditionParams() { WeekDays = request.WeekDays }),
                RuleId = request.RuleId
            };
            return (await Handle(entity, cancellationToken));
        }
    }
}
