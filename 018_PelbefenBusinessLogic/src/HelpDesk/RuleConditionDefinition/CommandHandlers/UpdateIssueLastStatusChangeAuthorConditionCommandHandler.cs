/*
 * Builds a condition-definition entity for the last-status-change-author condition from its update
 * command and passes it to the base class's Handle overload. Its payload matches the
 * category-change variant: PersonIds and LastAuthorIsSystem share one JSON right operand.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;

using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Resources;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinition.CommandHandlers;

public class UpdateIssueLastStatusChangeAuthorConditionCommandHandler
    (DAOContext context,
     IMapper mapper)
    : UpdateConditionCommandHandler<UpdateIssueLastStatusChangeAuthorConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(UpdateIssueLastStatusChangeAuthorConditionCommand request, CancellationToken cancellationToken)
    {
        var entity = new Domain.Entities.HelpDesk.RuleConditionDefinition()
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueLastStatusChangeAuthorConditionParams() 
            {
                PersonIds = request.PersonIds,
                LastAuthorIsSystem = request.LastAuthorIsSystem
            }),
            RuleId = request.RuleId
        };

        return await Handle(entity, cancellationToken);
    }
}
