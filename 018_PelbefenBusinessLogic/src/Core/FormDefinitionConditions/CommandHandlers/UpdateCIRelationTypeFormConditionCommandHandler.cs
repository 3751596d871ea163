/*
 * Updates a CI relation type form condition. It rebuilds the right operand from the command and
 * lets the shared update handler apply it to the stored row with the matching Id.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition.Commands;

namespace Pelbefen.BusinessLogic.Core.FormDefinitionConditions.CommandHandlers;

public class UpdateCIRelationTypeFormConditionCommandHandler(
    DAOContext context,
    IMapper mapper
) : UpdateFormDefinitionConditionCommandHandler<UpdateCIRelationTypeFormConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(
        UpdateCIRelationTypeFormConditionCommand request,
        CancellationToken cancellationToken
    )
    {
        // No LeftOperandValue is set, so the base handler's ?? keeps the stored one.
        var condition = new FormDefinitionCondition()
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new { request.CIRelationTypeIds }),
        };
        return await Handle(condition, cancellationToken);
    }
}
