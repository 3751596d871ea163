/*
 * Builds a condition-definition entity from an update command for the last-category-change-author
 * condition and passes it to the base class's Handle overload. The request's PersonIds and
 * LastAuthorIsSystem are packed together into one JSON right operand, alongside the copied RuleId.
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

public class UpdateIssueLastCategoryChangeAuthorConditionCommandHandler
    (DAOContext context,
     IMapper mapper)
    : UpdateConditionCommandHandler<UpdateIssueLastCategoryChangeAuthorConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(UpdateIssueLastCategoryChangeAuthorConditionCommand request, CancellationToken cancellationToken)
    {
        var entity = new Domain.Entities.HelpDesk.RuleConditionDefinition()
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueLastCategoryChangeAuthorConditionParams() 
            {
                PersonIds = request.PersonIds,
                LastAuthorIsSystem = request.LastAuthorIsSystem
            }),
            RuleId = request.RuleId
        };

        return await Handle(entity, cancellationToken);
    }
}
