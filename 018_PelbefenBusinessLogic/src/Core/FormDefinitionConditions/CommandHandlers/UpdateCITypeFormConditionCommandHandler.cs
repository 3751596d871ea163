/*
 * Updates a CI type form condition. The command's Id, Name, Operator and serialized CI type ids go
 * to the shared update handler, which writes them onto the stored condition.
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

public class UpdateCITypeFormConditionCommandHandler(
    DAOContext context,
    IMapper mapper
) : UpdateFormDefinitionConditionCommandHandler<UpdateCITypeFormConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(
        UpdateCITypeFormConditionCommand request,
        CancellationToken cancellationToken
    )
    {
        // LeftOperandValue stays null on purpose, so the stored left operand survives the update.
        var condition = new FormDefinitionCondition()
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new { request.CITypeIds }),
        };
        return await Handle(condition, cancellationToken);
    }
}
