/*
 * Creates a user condition that matches assignee groups, building the entity inline rather than
 * through the shared service. The left operand is always the literal "UserAssigneeGroup.Ids". The
 * right operand is a JSON string of IssueAssigneeGroupConditionParams that holds both the listed
 * group ids and the MyAssigneeGroup flag. The base entity overload then gives the entity a new id
 * and the context's DralaDexId, adds it and commits.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;

using Newtonsoft.Json;

using Pelbefen.BusinessLogic.Common.Commands;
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
    public class CreateUserAssigneeGroupUserConditionDefinitionCommandHandler : CreateUserConditionDefinitionCommandHandler<CreateUserAssigneeGroupUserConditionDefinitionCommand>
    {
        public CreateUserAssigneeGroupUserConditionDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateUserAssigneeGroupUserConditionDefinitionCommand request, CancellationToken cancellationToken)
        {

            Domain.Entities.AccessLevels.UserConditionDefinition condition = new Domain.Entities.AccessLevels.UserConditionDefinition
            {
                Name = request.Name,
                Description = request.Description,
                LeftOperandValue = "UserAssigneeGroup.Ids",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueAssigneeGroupConditionParams { UserAssigneeGroupIds = request.UserAssigneeGroupIds, MyAssigneeGroup = request.MyAssigneeGroup }),
                UserConditionalGroupId = request.UserConditionalGroupId
            };
            return await base.Handle(condition, cancellationToken);
        }
    }
}
