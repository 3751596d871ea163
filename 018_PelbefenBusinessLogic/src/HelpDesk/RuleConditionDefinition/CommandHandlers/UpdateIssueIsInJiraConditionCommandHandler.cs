/*
 * Assembles a condition-definition entity from an update command for the issue-is-in-Jira
 * condition and returns whatever the base class's Handle overload produces for it. The request's
 * Value is the only condition parameter and is stored as JSON in the right operand.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;

using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Resources;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinition.CommandHandlers;

public class UpdateIssueIsInJiraConditionCommandHandler
    (DAOContext context,
     IMapper mapper)
    : UpdateConditionCommandHandler<UpdateIssueIsInJiraRuleConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(UpdateIssueIsInJiraRuleConditionCommand request, CancellationToken cancellationToken)
    {
        var entity = new Domain.Entities.HelpDesk.RuleConditionDefinition()
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueIsInJiraConditionParams()
            {
                Value = request.Value
            }),
            RuleId = request.RuleId
        };

        // The entity overload of Handle belongs to the base class. Awaiting it passes its
        // ICommandResult back unchanged, and any exception thrown there propagates to the caller.
        return await Handle(entity, cancellationToken);
    }
}
