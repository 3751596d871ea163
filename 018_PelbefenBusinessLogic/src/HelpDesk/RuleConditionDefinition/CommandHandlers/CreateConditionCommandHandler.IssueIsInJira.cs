/*
 * Creates a rule condition on whether an issue is in Jira. The request's Value is wrapped in
 * IssueIsInJiraConditionParams and serialized as JSON into the right operand. The left operand is
 * the fixed text "IssueIsInJira", and the entity is then passed to the inherited create path with
 * its parent condition data.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinition.CommandHandlers;

public class CreateIssueIsInJiraRuleConditionCommandHandler(DAOContext context, IMapper mapper)
	: CreateConditionCommandHandler<CreateIssueIsInJiraRuleConditionCommand>(context, mapper)
{
    public async override Task<ICommandResult> Handle(CreateIssueIsInJiraRuleConditionCommand request, CancellationToken cancellationToken)
    {
        // The condition type is the IssueIsInJira enum member cast to int. Name, operator and rule
        // ID are copied from the request.
        var entity = new Domain.Entities.HelpDesk.RuleConditionDefinition()
        {
            Name = request.Name,
            LeftOperandValue = "IssueIsInJira",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueIsInJiraConditionParams()
            {
	            Value = request.Value
            }),
            RuleId = request.RuleId,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueIsInJira
        };

        // Returns the base overload's result unchanged.
        return await this.Handle(entity, request.ParentConditionId, request.ParentConditionResult,
            cancellationToken);
    }
}
