/*
 * Builds a rule condition entity for a project-match condition from a
 * CreateJiraIssueProjectRuleConditionCommand. The left operand is a literal dotted path, and the
 * right operand is the command's project id list serialized into JiraIssueProjectConditionParams.
 * The entity then goes, with parent condition id and parent result, to the inherited Handle
 * overload.
 */
using AutoMapper;

using MediatR;

using Newtonsoft.Json;

using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinition.CommandHandlers
{
    public class CreateJiraIssueProjectRuleConditionCommandHandler(
        DAOContext context,
        IMapper mapper) : CreateConditionCommandHandler<CreateJiraIssueProjectRuleConditionCommand>(context, mapper)
    {
        public override async Task<ICommandResult> Handle(CreateJiraIssueProjectRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // The operator is copied as sent. The condition type is stored as an integer, so the
            // enum member's numeric value matters to the stored row.
            Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition ruleCondition =
                new()
                {
                    Name = request.Name,
                    LeftOperandValue = "JiraIssueProject.Id",
                    Operator = request.Operator,
                    RightOperandValue = JsonConvert.SerializeObject(new JiraIssueProjectConditionParams() { JiraProjectIds = request.JiraProjectIds}),
                    RuleId = request.RuleId,
                    ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.JiraIssueProject,
                };

            // Returns the base overload's result unchanged.
            return await Handle(ruleCondition, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
