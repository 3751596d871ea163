/*
 * Builds a RuleConditionDefinition from an UpdateIssueCreatedDateConditionCommand and passes it to
 * the inherited entity-based Handle overload, returning its result. Both FieldName and
 * LeftOperandAttributeId describe the left side. The ThresholdTimeValue is serialized as
 * IssueCreatedDateConditionParams into the right operand, and RuleId is copied too.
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
    public class UpdateIssueCreatedDateConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssueCreatedDateConditionCommand>
    {

        public UpdateIssueCreatedDateConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public async override Task<ICommandResult> Handle(UpdateIssueCreatedDateConditionCommand request, CancellationToken cancellationToken)
        {
            // Both left-side properties are copied as given. A null LeftOperandAttributeId or
            // FieldName is passed through unchanged rather than replaced.
            var entity = new RuleConditionDefinition()
            {
                Id = request.Id,
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                LeftOperandAttributeId = request.LeftOperandAttributeId,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueCreatedDateConditionParams() { ThresholdTimeValue = request.ThresholdTimeValue }),
                RuleId = request.RuleId
            };
            return (await Handle(entity, cancellationToken));
        }
    }
}
