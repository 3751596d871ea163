/*
 * Handles the command that updates a condition on the user's company. A detached
 * UserConditionDefinition is built from the command's id, name, description and operator. Its
 * right operand is the list of companies serialized to JSON with Json.NET. The entity is handed to
 * the base Handle(UserConditionDefinition) to be copied onto the stored condition.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.Core.UserConditionDefinition.CommandHandlers
{
  public class UpdateUserFromCompanyUserConditionDefinitionCommandHandler : UpdateUserConditionDefinitionCommandHandler<UpdateUserFromCompanyUserConditionDefinitionCommand>
  {
    public UpdateUserFromCompanyUserConditionDefinitionCommandHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    {
    }

    public override Task<ICommandResult> Handle(UpdateUserFromCompanyUserConditionDefinitionCommand request, CancellationToken cancellationToken)
    {
      var condition = new Pelbefen.Domain.Entities.AccessLevels.UserConditionDefinition
      {
        Id = request.Id,
        Name = request.Name,
        Description = request.Description,
        Operator = request.Operator,
        RightOperandValue = JsonConvert.SerializeObject(new UserFromCompanyConditionParams
        {
          Companies = request.Companies,
        })
      };

      // LeftOperandValue is null here, so the base leaves the stored left operand in place.
      return this.Handle(condition, cancellationToken);
    }
  }
}
