/*
 * Handles the command that updates a condition on a user's email address. A detached
 * UserConditionDefinition is built from the command's id, name, description and operator. The
 * email value is serialized to JSON with Json.NET as the right operand. The entity is then passed
 * to the base Handle(UserConditionDefinition), which updates the stored condition.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.Core.UserConditionDefinition.CommandHandlers
{
  public class UpdateUserEmailAddressUserConditionDefinitionCommandHandler : UpdateUserConditionDefinitionCommandHandler<UpdateUserEmailAddressUserConditionDefinitionCommand>
  {
    public UpdateUserEmailAddressUserConditionDefinitionCommandHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    {
    }

    public override Task<ICommandResult> Handle(UpdateUserEmailAddressUserConditionDefinitionCommand request, CancellationToken cancellationToken)
    {
      var condition = new Pelbefen.Domain.Entities.AccessLevels.UserConditionDefinition
      {
        Id = request.Id,
        Name = request.Name,
        Description = request.Description,
        Operator = request.Operator,
        RightOperandValue = JsonConvert.SerializeObject(new UserEmailAddressConditionParams
        {
          Value = request.Value
        })
      };

      // Because the left operand is not set, the base keeps the stored one.
      return this.Handle(condition, cancellationToken);
    }
  }
}
