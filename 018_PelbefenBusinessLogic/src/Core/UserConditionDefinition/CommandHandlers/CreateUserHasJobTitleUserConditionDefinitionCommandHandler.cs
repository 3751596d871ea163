/*
 * Handles the command that creates a user condition on job titles. The command's job titles go
 * into a params object, and UserConditionDefinitionService builds the condition from the command
 * and those params. The result is passed to the inherited Handle overload that takes a built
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
  public class CreateUserHasJobTitleUserConditionDefinitionCommandHandler : CreateUserConditionDefinitionCommandHandler<CreateUserHasJobTitleUserConditionDefinitionCommand>
  {
    public CreateUserHasJobTitleUserConditionDefinitionCommandHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    {
    }

    public override Task<ICommandResult> Handle(CreateUserHasJobTitleUserConditionDefinitionCommand request, CancellationToken cancellationToken)
    {
      var service = new UserConditionDefinitionService();
      // JobTitles is passed as the command holds it, with no trimming, deduplication or empty
      // check here.
      var condition = service.GetUserHasJobTitleCondition(request, new UserHasJobTitleConditionParams
      {
        JobTitles = request.JobTitles,
      });

      // Not awaited, so exceptions from building the condition are thrown synchronously to the
      // caller.
      return this.Handle(condition, cancellationToken);
    }
  }
}
