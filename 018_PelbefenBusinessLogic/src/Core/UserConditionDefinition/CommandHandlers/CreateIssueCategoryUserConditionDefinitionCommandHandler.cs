/*
 * Creates an issue-category user condition directly, without the shared service. It fills a
 * UserConditionDefinition from the request and fixes the left operand to the literal
 * "IssueCategory.Ids". The chosen category ids are stored as JSON in the right operand, and the
 * entity is handed to the base handler, which saves it and returns its new id.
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
    public class CreateIssueCategoryUserConditionDefinitionCommandHandler : CreateUserConditionDefinitionCommandHandler<CreateIssueCategoryUserConditionDefinitionCommand>
    {
        public CreateIssueCategoryUserConditionDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateIssueCategoryUserConditionDefinitionCommand request, CancellationToken cancellationToken)
        {

            Domain.Entities.AccessLevels.UserConditionDefinition condition = new Domain.Entities.AccessLevels.UserConditionDefinition
            {
                Name = request.Name,
                Description = request.Description,
                LeftOperandValue = "IssueCategory.Ids",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueCategoryConditionParams { IssueCategoryIds = request.IssueCategoryIds }),
                UserConditionalGroupId = request.UserConditionalGroupId
            };
            return await base.Handle(condition, cancellationToken);
        }
    }
}
