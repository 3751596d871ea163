/*
 * Creates a user condition keyed on a user's e-mail address. The request's AttributeDefinitionId
 * and Value go into UserEmailAddressConditionParams, and UserConditionDefinitionService builds the
 * condition entity from the request and those params. The base entity overload then stores it and
 * returns its new id.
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
    public class CreateUserEmailAddressUserConditionDefinitionCommandHandler : CreateUserConditionDefinitionCommandHandler<CreateUserEmailAddressUserConditionDefinitionCommand>
    {
        public CreateUserEmailAddressUserConditionDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public async override Task<ICommandResult> Handle(CreateUserEmailAddressUserConditionDefinitionCommand request, CancellationToken cancellationToken)
        {

            Domain.Entities.AccessLevels.UserConditionDefinition condition = new UserConditionDefinitionService().GetUserEmailAddressCondition(request, new UserEmailAddressConditionParams { AttributeDefinitionId = request.AttributeDefinitionId, Value = request.Value });

            // Awaited here, unlike the company, department and location handlers, which return the
            // base task directly; the result is the same.
            return await base.Handle(condition, cancellationToken);
        }
    }
}
