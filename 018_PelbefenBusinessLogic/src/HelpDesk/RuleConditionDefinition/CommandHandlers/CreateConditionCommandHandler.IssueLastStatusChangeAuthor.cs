/*
 * Creates a rule condition on who last changed an issue's status. It has the same shape as the
 * category-change author condition, except for a different fixed left operand and condition type.
 * PersonIds and LastAuthorIsSystem are serialized together into the right operand, and the entity
 * is passed to the inherited create logic.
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

public class CreateIssueLastStatusChangeAuthorRuleConditionCommandHandler(DAOContext context, IMapper mapper)
	: CreateConditionCommandHandler<CreateIssueLastStatusChangeAuthorRuleConditionCommand>(context, mapper)
{
    public async override Task<ICommandResult> Handle(CreateIssueLastStatusChangeAuthorRuleConditionCommand request, CancellationToken cancellationToken)
    {
        // The left operand is "LastStatusChangeAuthor" and the type is the
        // IssueLastStatusChangeAuthor enum member cast to int. Both author criteria live in one
        // JSON string.
        var entity = new Domain.Entities.HelpDesk.RuleConditionDefinition()
        {
            Name = request.Name,
            LeftOperandValue = "LastStatusChangeAuthor",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueLastStatusChangeAuthorConditionParams()
            {
                PersonIds = request.PersonIds,
                LastAuthorIsSystem = request.LastAuthorIsSystem
            }),
            RuleId = request.RuleId,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueLastStatusChangeAuthor
        };

        // The parent condition data travels beside the entity to the base overload, whose result
        // is returned.
        return await this.Handle(entity, request.ParentConditionId, request.ParentConditionResult,
            cancellationToken);
    }
}
