/*
 * Handles the command that updates a condition on issue categories. A detached
 * UserConditionDefinition is filled from the command's id, name, description and operator. The
 * category ids are serialized to JSON with Json.NET as the right operand. The entity then goes to
 * the base Handle(UserConditionDefinition), which copies these values onto the stored condition.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.Core.UserConditionDefinition.CommandHandlers
{
  public class UpdateIssueCategoryUserConditionDefinitionCommandHandler : UpdateUserConditionDefinitionCommandHandler<UpdateIssueCategoryUserConditionDefinitionCommand>
  {
    public UpdateIssueCategoryUserConditionDefinitionCommandHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    {
    }

    public override Task<ICommandResult> Handle(UpdateIssueCategoryUserConditionDefinitionCommand request, CancellationToken cancellationToken)
    {
      var condition = new Pelbefen.Domain.Entities.AccessLevels.UserConditionDefinition
      {
        Id = request.Id,
        Name = request.Name,
        Description = request.Description,
        Operator = request.Operator,
        RightOperandValue = JsonConvert.SerializeObject(new IssueCategoryConditionParams
        {
          IssueCategoryIds = request.IssueCategoryIds,
        })
      };

      // With no left operand set, the base keeps the stored LeftOperandValue.
      return this.Handle(condition, cancellationToken);
    }
  }
}
