/*
 * Maps an update command for the person-has-any-subordinates condition onto a condition-definition
 * entity and hands it to the base class's Handle overload. Its single setting,
 * PersonAssignToIssueInContext, is wrapped in a params object and stored as a JSON right operand.
 */
using AutoMapper;
using MediatR;

using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinition.CommandHandlers;

public class UpdateIssuePersonHasAnySubordinatesRuleConditionCommandHandler
    (DAOContext context,
     IMapper mapper)
    : UpdateConditionCommandHandler<UpdateIssuePersonHasAnySubordinatesRuleConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(UpdateIssuePersonHasAnySubordinatesRuleConditionCommand request, CancellationToken cancellationToken)
    {
        // A new entity is created rather than an existing one modified, and its Id is taken from
        // the request. Properties missing from the initializer keep their default values.
        var entity = new Domain.Entities.HelpDesk.RuleConditionDefinition()
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssuePersonHasAnySubordinatesConditionParams()
                {
                    PersonAssignToIssueInContext = request.PersonAssignToIssueInContext
                }),
            RuleId = request.RuleId
        };

        return await Handle(entity, cancellationToken);
    }
}
