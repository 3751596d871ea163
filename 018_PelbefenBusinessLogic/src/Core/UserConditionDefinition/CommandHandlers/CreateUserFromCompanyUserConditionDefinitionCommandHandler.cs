/*
 * Creates a user condition that matches users by company. The request's Companies list is wrapped
 * in UserFromCompanyConditionParams, and UserConditionDefinitionService builds the entity from the
 * request and those params. The base entity overload then assigns the id and DralaDexId, saves and
 * commits.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;

using Pelbefen.BusinessLogic.Services.Common;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.Core.UserConditionDefinition.CommandHandlers
{
    public class CreateUserFromCompanyUserConditionDefinitionCommandHandler : CreateUserConditionDefinitionCommandHandler<CreateUserFromCompanyUserConditionDefinitionCommand>
    {
        public CreateUserFromCompanyUserConditionDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override Task<ICommandResult> Handle(CreateUserFromCompanyUserConditionDefinitionCommand request, CancellationToken cancellationToken)
        {

            Domain.Entities.AccessLevels.UserConditionDefinition condition = new UserConditionDefinitionService().GetUserFromCompanyCondition(request, new UserFromCompanyConditionParams {Companies = request.Companies}  );

            // Returned without awaiting, so an exception from saving surfaces when the caller
            // awaits this task, while one thrown while building the condition escapes immediately.
            return base.Handle(condition, cancellationToken);
        }

    }
}
