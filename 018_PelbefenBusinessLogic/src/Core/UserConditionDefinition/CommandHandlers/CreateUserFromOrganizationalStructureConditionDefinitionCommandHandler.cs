/*
 * Creates a user condition that matches users by organizational structure.
 * OrganizationalStructureIds from the request is wrapped in
 * UserFromOrganizationalStructureConditionParams, and UserConditionDefinitionService builds the
 * entity. The inherited entity overload assigns the id and DralaDexId, saves, commits and returns
 * the new id.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;

using Pelbefen.DataAccess.Core.Context;


using Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.Core.UserConditionDefinition.CommandHandlers
{
    /// <summary>
    /// The class name drops the word User that the command type carries. The generic argument is
    /// written fully qualified, while the Handle parameter uses the imported name for the same
    /// type.
    /// </summary>
    public class CreateUserFromOrganizationalStructureConditionDefinitionCommandHandler : CreateUserConditionDefinitionCommandHandler<Web.DTO.Core.UserConditionDefinition.Commands.CreateUserFromOrganizationalStructureUserConditionDefinitionCommand>
    {
        public CreateUserFromOrganizationalStructureConditionDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override Task<ICommandResult> Handle(CreateUserFromOrganizationalStructureUserConditionDefinitionCommand request, CancellationToken cancellationToken)
        {

            Domain.Entities.AccessLevels.UserConditionDefinition condition = new UserConditionDefinitionService().GetUserFromOrganizationalStructureCondition(request, new UserFromOrganizationalStructureConditionParams { OrganizationalStructureIds = request.OrganizationalStructureIds}  );

            return base.Handle(condition, cancellationToken);
        }
    }
}
