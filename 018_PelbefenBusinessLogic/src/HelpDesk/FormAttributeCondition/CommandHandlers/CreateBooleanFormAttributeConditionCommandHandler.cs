/*
 * Turns a request for a boolean form-attribute condition into a FormAttributeCondition entity and
 * saves it through the shared create path. The handler reads the operand attribute definition to
 * build a display label and fixes the operator to "IS". It wraps the requested value in
 * BooleanConditionParams, serializes it as the right operand, and hands the entity to the base
 * class's Handle overload, which assigns the id, stores and commits.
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

public class CreateBooleanFormAttributeConditionCommandHandler : CreateFormAttributeConditionCommandHandler<CreateBooleanFormAttributeConditionCommand>
{
    public CreateBooleanFormAttributeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override async Task<ICommandResult> Handle(CreateBooleanFormAttributeConditionCommand request, CancellationToken cancellationToken)
    {
        // Requires LeftOperandAttributeId to be set and the lookup to return at least one
        // attribute; only that first result is used.
        var operandAttribute = (await _context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId.Value)).Data[0];
        // An attribute named Urgent gives the label "Urgent(Boolean)".
        var condition = new Domain.Entities.Forms.FormAttributeCondition()
        {
            Name = request.Name,
            ConditionType = (Int32)FormAttributeConditionType.AttributeIsTrue,
            LeftOperandAttributeId = request.LeftOperandAttributeId,
            LeftOperandValue = operandAttribute.Name + "(Boolean)",
            Operator = "IS",
            RightOperandValue = Newtonsoft.Json.JsonConvert.SerializeObject(new BooleanConditionParams() { Value = request.Value }),
            FormAttributeId = request.FormAttributeId
        };
        return await Handle(condition, cancellationToken);
    }
}
