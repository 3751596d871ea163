/*
 * Handles the command that creates a user condition on whether a user has subordinates. The
 * command's UserHasSubordinates value goes into a params object, and
 * UserConditionDefinitionService builds the condition from the command and those params. The
 * inherited Handle overload then receives the built condition.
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
  public class CreateUserHasSubordinatesUserConditionDefinitionCommandHandler : CreateUserConditionDefinitionCommandHandler<CreateUserHasSubordinatesUserConditionDefinitionCommand>
  {
    public CreateUserHasSubordinatesUserConditionDefinitionCommandHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    {
    }

    public override Task<ICommandResult> Handle(CreateUserHasSubordinatesUserConditionDefinitionCommand request, CancellationToken cancellationToken)
    {
      var service = new UserConditionDefinitionService();
      // The value is copied as given, so the service receives whichever state the command asks to
      // match, with or without subordinates.
      var condition = service.GetUserHasSubordinatesCondition(request, new UserHasSubordinatesConditionParams
      {
        UserHasSubordinates = request.UserHasSubordinates,
      });

      // Returned directly rather than awaited, so an exception before this point is thrown
      // synchronously instead of through the task.
      return this.Handle(condition, cancellationToken);
    }
  }
}
