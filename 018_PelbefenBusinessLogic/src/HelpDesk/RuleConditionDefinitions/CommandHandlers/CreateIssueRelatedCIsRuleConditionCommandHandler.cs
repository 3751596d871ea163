/*
 * Creates a condition on the configuration items related to an issue. Unlike the fixed left
 * operands in most handlers of this document, the left operand here is the field name sent in the
 * command. The selected configuration item ids are serialized to JSON as the right operand. The
 * entity goes, with the parent condition id and parent result, to the inherited Handle overload.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.Threading;
using System.Threading.Tasks;


namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class CreateIssueRelatedCIsRuleConditionCommandHandler : CreateConditionCommandHandler<CreateIssueRelatedCIsRuleConditionCommand>
    {
        public CreateIssueRelatedCIsRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands.CreateIssueRelatedCIsRuleConditionCommand request, CancellationToken cancellationToken)
        {

            // FieldName is stored without any check, so a null or unexpected name is saved
            // unchanged. ConditionType is IssueRelatedConfigurationItems whatever the field name
            // is.
            var entity = new RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueRelatedCIsConditionParams()
                {
                    ConfigurationItemIds = request.ConfigurationItemIds
                }),
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueRelatedConfigurationItems,
            };

            return await Handle(entity, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }

    }
}
