/*
 * Handles the command that updates a condition on specific users. A detached
 * UserConditionDefinition is built from the command's id, name, description and operator. Its
 * right operand is the user ids serialized to JSON with Json.NET. That entity is passed to the
 * base class's Handle(UserConditionDefinition) method, which copies the values onto the stored
 * row.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.Core.UserConditionDefinition.CommandHandlers
{
  public class UpdateHasUserUserConditionDefinitionCommandHandler : UpdateUserConditionDefinitionCommandHandler<UpdateHasUserUserConditionDefinitionCommand>
  {
    public UpdateHasUserUserConditionDefinitionCommandHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    {
    }

    public override Task<ICommandResult> Handle(UpdateHasUserUserConditionDefinitionCommand request, CancellationToken cancellationToken)
    {
      // This entity is never saved itself; it only carries values for the base Handle to copy onto
      // the loaded row.
      var condition = new Pelbefen.Domain.Entities.AccessLevels.UserConditionDefinition
      {
        Id = request.Id,
        Name = request.Name,
        Description = request.Description,
        Operator = request.Operator,
        RightOperandValue = JsonConvert.SerializeObject(new HasUserConditionParams
        {
          UserIds = request.UserIds,
        })
      };

      return this.Handle(condition, cancellationToken);
    }
  }
}
