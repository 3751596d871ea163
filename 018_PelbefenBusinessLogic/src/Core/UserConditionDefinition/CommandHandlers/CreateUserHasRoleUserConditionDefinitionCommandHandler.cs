/*
 * Handles the command that creates a user condition on roles. The command's role ids go into a
 * params object, and UserConditionDefinitionService builds the condition from the command and
 * those params. The resulting condition goes to the inherited Handle overload that accepts a
 * condition.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.Core.UserConditionDefinition.CommandHandlers
{
  public class CreateUserHasRoleUserConditionDefinitionCommandHandler : CreateUserConditionDefinitionCommandHandler<CreateUserHasRoleUserConditionDefinitionCommand>
  {
    public CreateUserHasRoleUserConditionDefinitionCommandHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    {
    }

    public override Task<ICommandResult> Handle(CreateUserHasRoleUserConditionDefinitionCommand request, CancellationToken cancellationToken)
    {
      var service = new UserConditionDefinitionService();
      // RoleIds is forwarded unchanged; nothing here checks that the ids exist or are distinct.
      var condition = service.GetUserHasRoleCondition(request, new UserHasRoleConditionParams
      {
        RoleIds = request.RoleIds,
      });

      // The base task is returned without await, so a failure while building the condition reaches
      // the caller as a direct exception.
      return this.Handle(condition, cancellationToken);
    }
  }
}
