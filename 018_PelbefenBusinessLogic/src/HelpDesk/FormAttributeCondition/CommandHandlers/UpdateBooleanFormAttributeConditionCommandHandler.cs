/*
 * Rebuilds a boolean form-attribute condition from an update request and passes it to the update
 * base class. The operand attribute is reloaded, so the label follows the current attribute and
 * its name. The operator is fixed to "IS", and the new value is serialized into the right operand.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.HelpDesk.FormAttributeCondition.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Queries;
using System;

using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.FormAttributeCondition.CommandHandlers;

public class UpdateBooleanFormAttributeConditionCommandHandler : UpdateFormAttributeConditionCommandHandler<UpdateBooleanFormAttributeConditionCommand>
{
    public UpdateBooleanFormAttributeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override async Task<ICommandResult> Handle(UpdateBooleanFormAttributeConditionCommand request, CancellationToken cancellationToken)
    {
        // Needs LeftOperandAttributeId set and at least one matching attribute; an attribute named
        // Urgent gives "Urgent(Boolean)".
        var operandAttribute = (await _context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId.Value)).Data[0];
        // A fresh entity keyed by request.Id, not one loaded from storage, is handed to the base
        // overload.
        var condition = new Domain.Entities.Forms.FormAttributeCondition()
        {
            Id = request.Id,
            Name = request.Name,
            LeftOperandAttributeId = request.LeftOperandAttributeId,
            LeftOperandValue = operandAttribute.Name + "(Boolean)",
            Operator = "IS",
            RightOperandValue = Newtonsoft.Json.JsonConvert.SerializeObject(new BooleanConditionParams() { Value = request.Value }),
            FormAttributeId = request.FormAttributeId
        };
        return await Handle(condition, cancellationToken);
    }
}
