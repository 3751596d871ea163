/*
 * Updates an issue category form condition. It serializes the new category ids into
 * IssueCategoryConditionParams JSON and passes the result, with Id, Name and Operator, to the
 * shared update handler, which applies it to the stored condition.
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

public class UpdateIssueCategoryFormConditionCommandHandler(
    DAOContext context,
    IMapper mapper
) : UpdateFormDefinitionConditionCommandHandler<UpdateIssueCategoryFormConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(
        UpdateIssueCategoryFormConditionCommand request,
        CancellationToken cancellationToken
    )
    {
        // Leaving LeftOperandValue unset means the stored "IssueCategory.Id" left operand is kept
        // by the base handler's null check.
        var condition = new FormDefinitionCondition()
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueCategoryConditionParams
            {
                IssueCategoryIds = request.IssueCategoryIds,
            }),
        };
        // This calls the base class's entity overload, which returns NotFound if no condition has
        // this Id.
        return await Handle(condition, cancellationToken);
    }
}
