/*
 * Handles the command that creates a has-user condition. The request's user ids are wrapped in
 * HasUserConditionParams, and UserConditionDefinitionService builds a condition entity from the
 * request and those params. The shared entity overload of the base handler then assigns the
 * entity's id and DralaDexId, stores it and commits.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;

using Newtonsoft.Json;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.UserGroups;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.Core.UserConditionDefinition.CommandHandlers
{
    public class CreateHasUserUserConditionDefinitionCommandHandler : CreateUserConditionDefinitionCommandHandler<CreateHasUserUserConditionDefinitionCommand>
    {
        public CreateHasUserUserConditionDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override Task<ICommandResult> Handle(CreateHasUserUserConditionDefinitionCommand request, CancellationToken cancellationToken)
        {

            Domain.Entities.AccessLevels.UserConditionDefinition condition = new UserConditionDefinitionService().GetHasUserCondition(request, new HasUserConditionParams { UserIds = request.UserIds });

            // Not async: the base task is returned directly, so its result, which carries the new
            // condition's id, passes through unchanged.
            return base.Handle(condition, cancellationToken);
        }

    }
}
