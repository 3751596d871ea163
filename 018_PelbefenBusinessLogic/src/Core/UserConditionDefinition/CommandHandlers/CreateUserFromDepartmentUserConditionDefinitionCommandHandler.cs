/*
 * Creates a user condition that matches users by department. Departments from the request goes
 * into UserFromDepartmentConditionParams, and UserConditionDefinitionService turns the request and
 * params into the entity. The inherited entity overload gives it a new id and the context's
 * DralaDexId, adds it, commits and returns that id.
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
    public class CreateUserFromDepartmentUserConditionDefinitionCommandHandler : CreateUserConditionDefinitionCommandHandler<CreateUserFromDepartmentUserConditionDefinitionCommand>
    {
        public CreateUserFromDepartmentUserConditionDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override Task<ICommandResult> Handle(CreateUserFromDepartmentUserConditionDefinitionCommand request, CancellationToken cancellationToken)
        {

            // Because Handle is not async, an exception thrown while building the condition
            // escapes synchronously instead of through the returned task.
            Domain.Entities.AccessLevels.UserConditionDefinition condition = new UserConditionDefinitionService().GetUserFromDepartmentCondition(request, new UserFromDepartmentConditionParams { Departments = request.Departments }  );

            return base.Handle(condition, cancellationToken);
        }

    }
}
