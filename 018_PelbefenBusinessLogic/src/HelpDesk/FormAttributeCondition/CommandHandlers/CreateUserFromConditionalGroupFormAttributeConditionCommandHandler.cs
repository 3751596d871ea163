/*
 * Creates and saves a condition on the logged-in user's conditional groups. The left operand is
 * the path "LoggedUser.ConditionalGroup.Any.Id", and the requested group ids are serialized as
 * UserFromConditionalGroupConditionParams.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.HelpDesk.FormAttributeCondition.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Queries;
using System;

using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.FormAttributeCondition.CommandHandlers;

public class CreateUserFromConditionalGroupFormAttributeConditionCommandHandler : CreateFormAttributeConditionCommandHandler<CreateUserFromConditionalGroupFormAttributeConditionCommand>
{
    public CreateUserFromConditionalGroupFormAttributeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override Task<ICommandResult> Handle(CreateUserFromConditionalGroupFormAttributeConditionCommand request, CancellationToken cancellationToken)
    {
        // Only the name, operator, group ids and FormAttributeId come from the request. The
        // condition type and operand path are fixed here, and nothing is read from the database.
        var condition = new Domain.Entities.Forms.FormAttributeCondition()
        {
            Name = request.Name,
            ConditionType = (Int32)FormAttributeConditionType.UserFromConditionalGroup,
            LeftOperandValue = "LoggedUser.ConditionalGroup.Any.Id",
            Operator = request.Operator,
            RightOperandValue = Newtonsoft.Json.JsonConvert.SerializeObject(new UserFromConditionalGroupConditionParams() { ConditionalGroupIds = request.ConditionalGroupIds }),
            FormAttributeId = request.FormAttributeId
        };
        // The base overload returns a result holding the new Guid it assigns.
        return Handle(condition, cancellationToken);
    }
}
