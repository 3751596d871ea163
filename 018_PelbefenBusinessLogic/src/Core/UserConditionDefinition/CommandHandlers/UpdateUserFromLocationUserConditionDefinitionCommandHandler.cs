/*
 * Handles the command that updates a condition on the user's location. A detached
 * UserConditionDefinition is built from the command's id, name, description and operator. Its
 * right operand is the locations serialized to JSON with Json.NET. The entity is passed to the
 * base Handle(UserConditionDefinition), which copies it onto the stored condition.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.Core.UserConditionDefinition.CommandHandlers
{
  public class UpdateUserFromLocationUserConditionDefinitionCommandHandler : UpdateUserConditionDefinitionCommandHandler<UpdateUserFromLocationUserConditionDefinitionCommand>
  {
    public UpdateUserFromLocationUserConditionDefinitionCommandHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    {
    }

    public override Task<ICommandResult> Handle(UpdateUserFromLocationUserConditionDefinitionCommand request, CancellationToken cancellationToken)
    {
      var condition = new Pelbefen.Domain.Entities.AccessLevels.UserConditionDefinition
      {
        Id = request.Id,
        Name = request.Name,
        Description = request.Description,
        Operator = request.Operator,
        RightOperandValue = JsonConvert.SerializeObject(new UserFromLocationConditionParams
        {
          Locations = request.Locations
        })
      };

      // Since LeftOperandValue stays null, the base preserves the stored left operand.
      return this.Handle(condition, cancellationToken);
    }
  }
}
