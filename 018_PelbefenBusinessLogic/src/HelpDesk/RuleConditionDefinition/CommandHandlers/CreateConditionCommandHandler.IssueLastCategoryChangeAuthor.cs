/*
 * Creates a rule condition on who last changed an issue's category. Two request fields, PersonIds
 * and LastAuthorIsSystem, are stored together in one JSON object in the right operand. The left
 * operand is the constant "LastCategoryChangeAuthor". The entity is then passed with the parent
 * condition ID and result to the inherited Handle overload.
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

public class CreateIssueLastCategoryChangeAuthorRuleConditionCommandHandler(DAOContext context, IMapper mapper)
	: CreateConditionCommandHandler<CreateIssueLastCategoryChangeAuthorRuleConditionCommand>(context, mapper)
{
    public async override Task<ICommandResult> Handle(CreateIssueLastCategoryChangeAuthorRuleConditionCommand request, CancellationToken cancellationToken)
    {
        // Both author criteria share the one right operand string. Whatever reads the condition
        // has to deserialize the whole IssueLastCategoryChangeAuthorConditionParams to see either
        // value.
        var entity = new Domain.Entities.HelpDesk.RuleConditionDefinition()
        {
            Name = request.Name,
            LeftOperandValue = "LastCategoryChangeAuthor",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueLastCategoryChangeAuthorConditionParams()
            {
                PersonIds = request.PersonIds,
	            LastAuthorIsSystem = request.LastAuthorIsSystem
            }),
            RuleId = request.RuleId,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueLastCategoryChangeAuthor
        };

	    // The parent condition data is forwarded beside the entity, and the base result is
	    // returned.
	    return await this.Handle(entity, request.ParentConditionId, request.ParentConditionResult,
		    cancellationToken);
    }
}
