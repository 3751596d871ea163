/*
 * Converts an update command for the workflow-stage condition into a condition-definition entity
 * and passes it to the base class's Handle overload. The request's workflow stage ids become the
 * only parameter, serialized as a JSON object into the right operand.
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

public class UpdateIssueWorkflowStageConditionCommandHandler
    (DAOContext context,
     IMapper mapper)
    : UpdateConditionCommandHandler<UpdateIssueWorkflowStageConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(UpdateIssueWorkflowStageConditionCommand request, CancellationToken cancellationToken)
    {
        var entity = new Domain.Entities.HelpDesk.RuleConditionDefinition()
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueWorkflowStageConditionParams()
            {
                IssueWorkflowStageIds = request.IssueWorkflowStageIds
            })
        };

        // Awaiting the base overload returns its ICommandResult unchanged, and an exception thrown
        // there reaches the caller.
        return await Handle(entity, cancellationToken);
    }
}
