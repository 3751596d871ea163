/*
 * Updates an issue type form condition. It serializes the new type ids with
 * IssueTypeConditionParams and sends the resulting condition to the shared update handler, which
 * overwrites the matching stored row.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition.Commands;

namespace Pelbefen.BusinessLogic.Core.FormDefinitionConditions.CommandHandlers;

public class UpdateIssueTypeFormConditionCommandHandler(
    DAOContext context,
    IMapper mapper
) : UpdateFormDefinitionConditionCommandHandler<UpdateIssueTypeFormConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(
        UpdateIssueTypeFormConditionCommand request,
        CancellationToken cancellationToken
    )
    {
        // No LeftOperandValue is given, so the stored one is kept. ConditionType is also not set,
        // and the base handler never changes it.
        var condition = new FormDefinitionCondition()
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueTypeConditionParams
            {
                IssueTypeIds = request.IssueTypeIds,
            }),
        };
        // The base overload loads, edits and commits, or returns NotFound if no row matches.
        return await Handle(condition, cancellationToken);
    }
}
