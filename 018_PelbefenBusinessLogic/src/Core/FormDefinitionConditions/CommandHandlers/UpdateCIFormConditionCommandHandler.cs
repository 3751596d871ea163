/*
 * Updates a CI form condition. It builds a temporary FormDefinitionCondition from the command and
 * passes it to the shared update Handle. That method loads the stored row by Id and copies the new
 * values onto it.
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

public class UpdateCIFormConditionCommandHandler(
    DAOContext context,
    IMapper mapper
) : UpdateFormDefinitionConditionCommandHandler<UpdateCIFormConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(
        UpdateCIFormConditionCommand request,
        CancellationToken cancellationToken
    )
    {
        // LeftOperandValue is left null here, so the base update keeps the stored left operand. Id
        // picks which stored condition is changed.
        var condition = new FormDefinitionCondition()
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new
                { request.CIIds, request.CITypeId }),
        };
        return await Handle(condition, cancellationToken);
    }
}
