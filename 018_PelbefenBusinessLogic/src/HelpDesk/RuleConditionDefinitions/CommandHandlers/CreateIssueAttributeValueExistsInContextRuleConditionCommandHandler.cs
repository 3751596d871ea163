/*
 * Builds a condition on whether an issue attribute's value exists in a given context. The
 * attribute link and the context type come from the request. The left operand is a fixed label.
 * The entity then goes to the base Handle overload along with the parent condition id and result.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class CreateIssueAttributeValueExistsInContextRuleConditionCommandHandler : CreateConditionCommandHandler<CreateIssueAttributeValueExistsInContextRuleConditionCommand>
    {
        public CreateIssueAttributeValueExistsInContextRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        public override async Task<ICommandResult> Handle(CreateIssueAttributeValueExistsInContextRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // The left operand is the fixed text "IssueAttributeId". The actual attribute is
            // identified only through LeftOperandAttributeId, which is copied as sent even if it
            // is null.
            var dataModel = new RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = "IssueAttributeId",
                LeftOperandAttributeId = request.LeftOperandAttributeId,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueAttributeValueExistsInContextConditionParams()
                {
                    ContextType = request.ContextType,
                }),
                RuleId = request.RuleId,
                ConditionType = 113,
            };

            // The base overload's result becomes this command's result.
            return await Handle(dataModel, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
