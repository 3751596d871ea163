/*
 * Handles the command that creates a user condition on a bit attribute of the user itself. The
 * command's attribute definition id and value go into a params object, and
 * UserConditionDefinitionService builds the condition from the command and those params. The
 * condition is then handed to the inherited Handle overload that accepts it.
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
  public class CreateUserWithBitAttributeValueConditionDefinitionCommandHandler : CreateUserConditionDefinitionCommandHandler<CreateUserWithBitAttributeValueConditionDefinitionCommand>
  {
    public CreateUserWithBitAttributeValueConditionDefinitionCommandHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    {
    }

    public override Task<ICommandResult> Handle(CreateUserWithBitAttributeValueConditionDefinitionCommand request, CancellationToken cancellationToken)
    {
      var service = new UserConditionDefinitionService();
      // This builds the user-level bit condition, separate from the organization-level one, even
      // though both use the same two fields.
      var condition = service.GetUserWithBitAttributeValueCondition(request, new UserWithBitAttributeValueConditionParams
      {
        AttributeDefinitionId = request.AttributeDefinitionId,
        Value = request.Value
      });

      // Not awaited, so an exception while building the condition is thrown straight to the
      // caller.
      return this.Handle(condition, cancellationToken);
    }
  }
}
