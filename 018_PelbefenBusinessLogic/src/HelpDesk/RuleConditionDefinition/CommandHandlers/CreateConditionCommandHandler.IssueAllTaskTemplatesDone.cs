/*
 * Creates a rule condition over whether all of an issue's task templates are done. The command's
 * Value is stored as JSON in IssueAllTaskTemplatesDoneConditionParams, and the left operand is the
 * constant "IssueAllTaskTemplatesDone". The filled entity then goes to the base handler's shared
 * create path.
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

public class CreateIssueAllTaskTemplatesDoneRuleConditionCommandHandler(DAOContext context, IMapper mapper)
	: CreateConditionCommandHandler<CreateIssueAllTaskTemplatesDoneRuleConditionCommand>(context, mapper)
{
    public async override Task<ICommandResult> Handle(CreateIssueAllTaskTemplatesDoneRuleConditionCommand request, CancellationToken cancellationToken)
    {
        // The condition type is the IssueAllTaskTemplatesDone enum member cast to int. The
        // remaining scalar fields are copied straight from the request.
        var entity = new Domain.Entities.HelpDesk.RuleConditionDefinition()
        {
            Name = request.Name,
            LeftOperandValue = "IssueAllTaskTemplatesDone",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueAllTaskTemplatesDoneConditionParams()
            {
	            Value = request.Value
            }),
            RuleId = request.RuleId,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAllTaskTemplatesDone
        };

        // The parent condition ID and parent result accompany the entity to the inherited
        // overload, whose result is returned.
        return await this.Handle(entity, request.ParentConditionId, request.ParentConditionResult,
            cancellationToken);
    }
}
