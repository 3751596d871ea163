/*
 * Handles the command that creates a user condition from a dictionary attribute of the user's
 * organization. The attribute definition id and the chosen dictionary values are copied from the
 * command into a params object. UserConditionDefinitionService builds the condition from the
 * command and those params. The built condition is then passed to the inherited Handle overload
 * that accepts a condition.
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
  public class CreateUserFromOrganizationDictionaryAttributeUserConditionDefinitionCommandHandler : CreateUserConditionDefinitionCommandHandler<CreateUserFromOrganizationDictionaryAttributeUserConditionDefinitionCommand>
  {
    public CreateUserFromOrganizationDictionaryAttributeUserConditionDefinitionCommandHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(CreateUserFromOrganizationDictionaryAttributeUserConditionDefinitionCommand request, CancellationToken cancellationToken)
    {
      var service = new UserConditionDefinitionService();
      // DictionaryValues is passed through as the command holds it, so an empty or null selection
      // reaches the service unchanged.
      var condition = service.GetUserFromOrganizationDictionaryAttributeCondition(request, new UserOrganizationWithDictionaryAttributeValueConditionParams
      {
        AttributeDefinitionId = request.AttributeDefinitionId,
        DictionaryValues = request.DictionaryValues
      });

      // Awaited inside an async method, so a failure while building the condition is stored in the
      // returned task rather than thrown directly.
      return await this.Handle(condition, cancellationToken);
    }
  }
}
