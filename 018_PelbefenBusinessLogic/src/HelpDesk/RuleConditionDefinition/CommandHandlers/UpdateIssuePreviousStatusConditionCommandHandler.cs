/*
 * Converts an update command for the previous-status condition into a condition-definition entity
 * and forwards it to the base class's Handle overload. The handler is internal, so it can only be
 * referenced inside its assembly. The request's status ids are serialized as JSON into the right
 * operand.
 */
using AutoMapper;

using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinition.CommandHandlers;

internal class UpdateIssuePreviousStatusConditionCommandHandler
    (DAOContext context,
     IMapper mapper)
    : UpdateConditionCommandHandler<UpdateIssuePreviousStatusConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(UpdateIssuePreviousStatusConditionCommand request, CancellationToken cancellationToken)
    {
        var entity = new Domain.Entities.HelpDesk.RuleConditionDefinition()
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssuePreviousStatusConditionParams()
            {
                IssueStatusIds = request.IssueStatusIds
            })
        };

        // Awaits the base overload and returns its ICommandResult as is.
        return await Handle(entity, cancellationToken);
    }
}
