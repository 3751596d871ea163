/*
 * Converts an update command for an issue-author condition into a condition-definition entity and
 * forwards it to the base class's Handle overload. The left operand is not fixed here but comes
 * from the request's FieldName, so the caller chooses the compared field. The request's Values go
 * into a JSON right operand.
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

public class UpdateIssueAuthorParamsConditionCommandHandler
    (DAOContext context,
     IMapper mapper)
    : UpdateConditionCommandHandler<UpdateIssueAuthorParamsConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(UpdateIssueAuthorParamsConditionCommand request, CancellationToken cancellationToken)
    {
        var entity = new Domain.Entities.HelpDesk.RuleConditionDefinition()
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            LeftOperandValue = request.FieldName,
            RightOperandValue = JsonConvert.SerializeObject(new IssueAuthorParamsConditionParams()
            {
                Values = request.Values
            })
        };

        return await Handle(entity, cancellationToken);
    }
}
