/*
 * Maps an update command for the related-person-is-absent condition onto a condition-definition
 * entity and forwards it to the base class's Handle overload. Its one parameter,
 * PersonRelatedWithIssueInContext, is wrapped in a params object and written as JSON to the right
 * operand.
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

public class UpdateIssueRelatedPersonIsAbsentRuleConditionCommandHandler
    (DAOContext context,
     IMapper mapper)
    : UpdateConditionCommandHandler<UpdateIssueRelatedPersonIsAbsentRuleConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(UpdateIssueRelatedPersonIsAbsentRuleConditionCommand request, CancellationToken cancellationToken)
    {
        var entity = new Domain.Entities.HelpDesk.RuleConditionDefinition()
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueRelatedPersonIsAbsentConditionParams()
                {
                    PersonRelatedWithIssueInContext = request.PersonRelatedWithIssueInContext
                }),
            RuleId = request.RuleId
        };

        // The base overload produces the ICommandResult, and this override adds no checks before
        // or after calling it.
        return await Handle(entity, cancellationToken);
    }
}
