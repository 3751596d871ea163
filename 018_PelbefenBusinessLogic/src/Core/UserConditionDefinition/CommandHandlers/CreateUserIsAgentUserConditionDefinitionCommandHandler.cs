/*
 * Handles the command that creates a user condition on whether a user is an agent. The command's
 * UserIsAgent value goes into a params object, and UserConditionDefinitionService builds the
 * condition from the command and those params. The result goes to the inherited Handle overload
 * that takes a condition.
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
  public class CreateUserIsAgentUserConditionDefinitionCommandHandler : CreateUserConditionDefinitionCommandHandler<CreateUserIsAgentUserConditionDefinitionCommand>
  {
    public CreateUserIsAgentUserConditionDefinitionCommandHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    {
    }

    public override Task<ICommandResult> Handle(CreateUserIsAgentUserConditionDefinitionCommand request, CancellationToken cancellationToken)
    {
      var service = new UserConditionDefinitionService();
      // UserIsAgent is copied unchanged, so the same handler serves a condition for agents and for
      // users who are not agents.
      var condition = service.GetUserIsAgentCondition(request, new UserIsAgentConditionParams
      {
        UserIsAgent = request.UserIsAgent,
      });

      // Not awaited, so a failure while building the condition is thrown to the caller directly.
      return this.Handle(condition, cancellationToken);
    }
  }
}
