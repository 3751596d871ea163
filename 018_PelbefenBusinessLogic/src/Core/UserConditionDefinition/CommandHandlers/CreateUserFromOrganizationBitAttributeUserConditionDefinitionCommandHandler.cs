/*
 * Handles the command that creates a user condition from a bit attribute of the user's
 * organization. The command's attribute definition id and value are copied into a params object.
 * UserConditionDefinitionService then builds the condition from the command and those params. The
 * result goes to the inherited Handle overload, which takes a built condition instead of a
 * command.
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
  public class CreateUserFromOrganizationBitAttributeUserConditionDefinitionCommandHandler : CreateUserConditionDefinitionCommandHandler<CreateUserFromOrganizationBitAttributeUserConditionDefinitionCommand>
  {
    public CreateUserFromOrganizationBitAttributeUserConditionDefinitionCommandHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(CreateUserFromOrganizationBitAttributeUserConditionDefinitionCommand request, CancellationToken cancellationToken)
    {
      // A new service instance is created on every request instead of being injected through the
      // constructor.
      var service = new UserConditionDefinitionService();
      var condition = service.GetUserFromOrganizationBitAttributeCondition(request, new UserOrganizationWithBitAttributeValueConditionParams
      {
        AttributeDefinitionId = request.AttributeDefinitionId,
        Value = request.Value
      });

      // The method is async and awaits here, so an exception raised while building the condition
      // is stored in the returned task rather than thrown straight to the caller.
      return await this.Handle(condition, cancellationToken);
    }
  }
}
