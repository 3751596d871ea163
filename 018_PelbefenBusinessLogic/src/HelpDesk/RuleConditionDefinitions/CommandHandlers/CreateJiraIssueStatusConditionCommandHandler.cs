/*
 * Builds a new rule condition that tests a Jira issue status id against a selected set of ids. It
 * hands the condition, with the parent condition id and parent result, to the inherited Handle
 * overload and returns what that overload produces.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;
using AutoMapper;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class
        CreateJiraIssueStatusConditionCommandHandler : CreateConditionCommandHandler<CreateJiraIssueStatusRuleConditionCommand>
    {
        public CreateJiraIssueStatusConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateJiraIssueStatusRuleConditionCommand request,
            CancellationToken cancellationToken)
        {
            // The left operand is the fixed path string JiraIssueStatus.Id, and the selected
            // status ids become a JSON object under JiraIssueStatusIds as the right operand.
            // ConditionType keeps the enum member cast to int.
            var ruleConditionDefinition = new RuleConditionDefinition
            {
                Name = request.Name,
                LeftOperandValue = "JiraIssueStatus.Id",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new JiraIssueStatusConditionParams()
                {
                    JiraIssueStatusIds = request.JiraIssueStatusIds
                }),
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.JiraIssueStatus
            };

            return await Handle(ruleConditionDefinition, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
