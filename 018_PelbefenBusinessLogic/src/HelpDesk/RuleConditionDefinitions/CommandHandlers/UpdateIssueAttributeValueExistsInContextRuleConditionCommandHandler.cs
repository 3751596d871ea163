/*
 * Maps an UpdateIssueAttributeValueExistsInContextRuleConditionCommand onto a
 * RuleConditionDefinition and forwards it to the inherited entity-based Handle overload, returning
 * its result. The attribute is identified by LeftOperandAttributeId rather than by a left operand
 * string. The ContextType is stored as JSON in the right operand.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    public class UpdateIssueAttributeValueExistsInContextRuleConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssueAttributeValueExistsInContextRuleConditionCommand>
    {

        public UpdateIssueAttributeValueExistsInContextRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdateIssueAttributeValueExistsInContextRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // LeftOperandValue and RuleId are not set from the request. Only the attribute id and
            // the serialized IssueAttributeValueExistsInContextConditionParams describe what is
            // checked.
            var entity = new Domain.Entities.HelpDesk.RuleConditionDefinition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                LeftOperandAttributeId = request.LeftOperandAttributeId,
                RightOperandValue = JsonConvert.SerializeObject(new IssueAttributeValueExistsInContextConditionParams() { ContextType = request.ContextType })
            };
            return (await Handle(entity, cancellationToken));
        }
    }
}
