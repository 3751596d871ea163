/*
 * Creates a user condition that matches users by location. The request's Locations list goes into
 * UserFromLocationConditionParams, and UserConditionDefinitionService turns the request and params
 * into the entity. The inherited entity overload assigns the id and DralaDexId, stores the entity
 * and commits.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.Core.UserConditionDefinition.CommandHandlers
{
    public class CreateUserFromLocationUserConditionDefinitionCommandHandler : CreateUserConditionDefinitionCommandHandler<CreateUserFromLocationUserConditionDefinitionCommand>
    {
        public CreateUserFromLocationUserConditionDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override Task<ICommandResult> Handle(CreateUserFromLocationUserConditionDefinitionCommand request, CancellationToken cancellationToken)
        {

            Domain.Entities.AccessLevels.UserConditionDefinition condition = new UserConditionDefinitionService().GetUserFromLocationCondition(request, new UserFromLocationConditionParams { Locations = request.Locations }  );

            // Forwarding the base task means the caller's await covers both the add and the commit
            // of the new condition.
            return base.Handle(condition, cancellationToken);
        }
    }
}
