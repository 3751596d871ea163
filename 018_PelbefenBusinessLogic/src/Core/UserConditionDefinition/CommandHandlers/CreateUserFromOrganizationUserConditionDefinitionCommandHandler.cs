/*
 * Handles the command that creates a user condition matching users from given organizations. The
 * command's organization ids are wrapped in a params object, and UserConditionDefinitionService
 * builds the condition from the command and those params. The result is passed to the inherited
 * Handle overload that takes a condition.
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
  public class CreateUserFromOrganizationUserConditionDefinitionCommandHandler : CreateUserConditionDefinitionCommandHandler<CreateUserFromOrganizationUserConditionDefinitionCommand>
  {
    public CreateUserFromOrganizationUserConditionDefinitionCommandHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    {
    }

    /// <summary>
    /// Not async: the base task is returned directly, so an exception while building the condition
    /// is thrown to the caller synchronously.
    /// </summary>
    public override Task<ICommandResult> Handle(CreateUserFromOrganizationUserConditionDefinitionCommand request, CancellationToken cancellationToken)
    {
      var service = new UserConditionDefinitionService();
      var condition = service.GetUserFromOrganizationCondition(request, new UserFromOrganizationConditionParams
      {
        OrganizationIds = request.OrganizationIds,
      });

      return this.Handle(condition, cancellationToken);
    }
  }
}
