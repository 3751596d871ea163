/*
 * Builds a condition-definition entity from an update command for the all-task-templates-done
 * condition and passes it to the base class's Handle overload, whose result is returned as is. The
 * request's Value is wrapped in a params object and stored as a JSON string in the right operand.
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

public class UpdateIssueAllTaskTemplatesDoneConditionCommandHandler
    (DAOContext context,
     IMapper mapper)
    : UpdateConditionCommandHandler<UpdateIssueAllTaskTemplatesDoneRuleConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(UpdateIssueAllTaskTemplatesDoneRuleConditionCommand request, CancellationToken cancellationToken)
    {
        // A fresh entity instance is built from request values, and any property not named in this
        // initializer keeps its type's default value.
        var entity = new Domain.Entities.HelpDesk.RuleConditionDefinition()
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(
            new IssueAllTaskTemplatesDoneConditionParams() {
                Value = request.Value
            }),
            RuleId = request.RuleId
        };

        return await Handle(entity, cancellationToken);
    }
}
