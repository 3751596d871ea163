/*
 * Handles the command that updates a condition on assignee groups. A detached
 * UserConditionDefinition is built from the command's id, name, description and operator. Its
 * right operand is a JSON object holding both the group ids and the MyAssigneeGroup value. The
 * entity then goes to the base Handle(UserConditionDefinition) method, which writes the values
 * onto the stored condition.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.Core.UserConditionDefinition.CommandHandlers
{
  public class UpdateUserAssigneeGroupUserConditionDefinitionCommandHandler : UpdateUserConditionDefinitionCommandHandler<UpdateUserAssigneeGroupUserConditionDefinitionCommand>
  {
    public UpdateUserAssigneeGroupUserConditionDefinitionCommandHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    {
    }

    public override Task<ICommandResult> Handle(UpdateUserAssigneeGroupUserConditionDefinitionCommand request, CancellationToken cancellationToken)
    {
      var condition = new Pelbefen.Domain.Entities.AccessLevels.UserConditionDefinition
      {
        Id = request.Id,
        Name = request.Name,
        Description = request.Description,
        Operator = request.Operator,
        RightOperandValue = JsonConvert.SerializeObject(new IssueAssigneeGroupConditionParams
        {
          UserAssigneeGroupIds = request.UserAssigneeGroupIds,
          MyAssigneeGroup = request.MyAssigneeGroup,
        })
      };

      // LeftOperandValue stays null, so the base keeps the existing left operand.
      return this.Handle(condition, cancellationToken);
    }
  }
}
