/*
 * Handles the command that creates a user condition from a numeric attribute of the user's
 * organization. The attribute definition id and a threshold value are copied from the command into
 * a params object. UserConditionDefinitionService turns the command and those params into a
 * condition. That condition is handed to the inherited Handle overload that accepts a built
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
  public class CreateUserFromOrganizationNumericAttributeUserConditionDefinitionCommandHandler : CreateUserConditionDefinitionCommandHandler<CreateUserFromOrganizationNumericAttributeUserConditionDefinitionCommand>
  {
    public CreateUserFromOrganizationNumericAttributeUserConditionDefinitionCommandHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(CreateUserFromOrganizationNumericAttributeUserConditionDefinitionCommand request, CancellationToken cancellationToken)
    {
      var service = new UserConditionDefinitionService();
      // Only the threshold is passed here; how it is compared against the attribute value is
      // decided by the service.
      var condition = service.GetUserFromOrganizationNumericAttributeCondition(request, new UserOrganizationWithNumericAttributeValueConditionParams
      {
        AttributeDefinitionId = request.AttributeDefinitionId,
        ThresholdValue = request.ThresholdValue
      });

      // Awaited inside an async method, so an exception from building the condition is stored in
      // the returned task.
      return await this.Handle(condition, cancellationToken);
    }
  }
}
