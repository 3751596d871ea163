/*
 * Handles the command that creates a user condition on whether a user manages any organizational
 * structure. The command's flag goes into a params object, and UserConditionDefinitionService
 * builds the condition from the command and those params. The result goes to the inherited Handle
 * overload that takes a built condition.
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
  public class CreateUserIsManagerOfAnyOrganizationalStructureUserConditionDefinitionCommandHandler : CreateUserConditionDefinitionCommandHandler<CreateUserIsManagerOfAnyOrganizationalStructureUserConditionDefinitionCommand>
  {
    public CreateUserIsManagerOfAnyOrganizationalStructureUserConditionDefinitionCommandHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    {
    }

    public override Task<ICommandResult> Handle(CreateUserIsManagerOfAnyOrganizationalStructureUserConditionDefinitionCommand request, CancellationToken cancellationToken)
    {
      var service = new UserConditionDefinitionService();
      // The flag is passed as the command holds it, so the service receives both the managing and
      // the non-managing case through this one path.
      var condition = service.GetUserIsManagerOfAnyOrganizationalStructureCondition(request, new UserIsManagerOfAnyOrganizationalStructureConditionParams
      {
        UserIsManagerOfAnyOrganizationalStructure = request.UserIsManagerOfAnyOrganizationalStructure,
      });

      // The base task is returned directly, so a failure during condition building is thrown to
      // the caller rather than stored in the task.
      return this.Handle(condition, cancellationToken);
    }
  }
}
