/*
 * Handles the command that creates a user condition on whether a user manages any location
 * structure. The command's flag goes into a params object, and UserConditionDefinitionService
 * builds the condition from the command and those params. The built condition is then passed to
 * the inherited Handle overload that accepts a condition.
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
  public class CreateUserIsManagerOfAnyLocationStructureUserConditionDefinitionCommandHandler : CreateUserConditionDefinitionCommandHandler<CreateUserIsManagerOfAnyLocationStructureUserConditionDefinitionCommand>
  {
    public CreateUserIsManagerOfAnyLocationStructureUserConditionDefinitionCommandHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    {
    }

    public override Task<ICommandResult> Handle(CreateUserIsManagerOfAnyLocationStructureUserConditionDefinitionCommand request, CancellationToken cancellationToken)
    {
      var service = new UserConditionDefinitionService();
      // The flag is forwarded as the command holds it, so the service receives both the managing
      // and the non-managing case through this one path.
      var condition = service.GetUserIsManagerOfAnyLocationStructureCondition(request, new UserIsManagerOfAnyLocationStructureConditionParams
      {
        UserIsManagerOfAnyLocationStructure = request.UserIsManagerOfAnyLocationStructure,
      });

      // Returned without await, so exceptions raised while building the condition surface
      // synchronously rather than in the task.
      return this.Handle(condition, cancellationToken);
    }
  }
}
