/*
 * Handles the command that updates a condition on the user's department. A detached
 * UserConditionDefinition is built from the command's id, name, description and operator. The
 * departments are serialized to JSON with Json.NET as the right operand. The entity then goes to
 * the base Handle(UserConditionDefinition), which writes it over the stored condition.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.Core.UserConditionDefinition.CommandHandlers
{
  public class UpdateUserFromDepartmentUserConditionDefinitionCommandHandler : UpdateUserConditionDefinitionCommandHandler<UpdateUserFromDepartmentUserConditionDefinitionCommand>
  {
    public UpdateUserFromDepartmentUserConditionDefinitionCommandHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    {
    }

    public override Task<ICommandResult> Handle(UpdateUserFromDepartmentUserConditionDefinitionCommand request, CancellationToken cancellationToken)
    {
      var condition = new Pelbefen.Domain.Entities.AccessLevels.UserConditionDefinition
      {
        Id = request.Id,
        Name = request.Name,
        Description = request.Description,
        Operator = request.Operator,
        RightOperandValue = JsonConvert.SerializeObject(new UserFromDepartmentConditionParams
        {
          Departments = request.Departments,
        })
      };

      // No left operand is set, so the base keeps the stored LeftOperandValue unchanged.
      return this.Handle(condition, cancellationToken);
    }
  }
}
