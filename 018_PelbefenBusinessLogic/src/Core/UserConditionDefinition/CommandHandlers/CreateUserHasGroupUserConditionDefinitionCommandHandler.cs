/*
 * Handles the command that creates a user condition based on group membership. Both the command's
 * group ids and its group name pattern go into one params object. UserConditionDefinitionService
 * builds the condition from the command and those params. The inherited Handle overload then
 * receives the condition.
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
  public class CreateUserHasGroupUserConditionDefinitionCommandHandler : CreateUserConditionDefinitionCommandHandler<CreateUserHasGroupUserConditionDefinitionCommand>
  {
    public CreateUserHasGroupUserConditionDefinitionCommandHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    {
    }

    public override Task<ICommandResult> Handle(CreateUserHasGroupUserConditionDefinitionCommand request, CancellationToken cancellationToken)
    {
      var service = new UserConditionDefinitionService();
      // Both fields are copied as given; neither is checked here, so either may reach the service
      // null.
      var condition = service.GetUserHasGroupCondition(request, new UserHasGroupConditionParams
      {
        UserGroupIds = request.UserGroupIds,
        UserGroupNameRegex = request.UserGroupNameRegex,
      });

      // The base task is returned directly, so a failure before this line is thrown to the caller
      // rather than stored in the task.
      return this.Handle(condition, cancellationToken);
    }
  }
}
