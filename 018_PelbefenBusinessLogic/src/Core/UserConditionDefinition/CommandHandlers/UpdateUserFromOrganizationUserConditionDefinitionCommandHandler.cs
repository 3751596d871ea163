/*
 * Rebuilds a "user belongs to organization" condition from an update command. It copies the id,
 * name, description and operator, then serializes the organization ids into JSON as the right
 * operand. The entity is handed to the inherited Handle overload, whose task is returned directly.
 */
using System.Threading;
using System.Threading.Tasks;

using AutoMapper;

using MediatR;

using Newtonsoft.Json;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.Core.UserConditionDefinition.CommandHandlers
{
    /// <summary>
    /// Handler za komandu <see cref="UpdateUserFromOrganizationUserConditionDefinitionCommand"/>.
    /// </summary>
    public class UpdateUserFromOrganizationUserConditionDefinitionCommandHandler
        : UpdateUserConditionDefinitionCommandHandler<UpdateUserFromOrganizationUserConditionDefinitionCommand>
    {
        public UpdateUserFromOrganizationUserConditionDefinitionCommandHandler(DAOContext context,
            IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// This method is not async, so an exception thrown while building the entity reaches the
        /// caller directly instead of arriving as a faulted task.
        /// </summary>
        public override Task<ICommandResult> Handle(UpdateUserFromOrganizationUserConditionDefinitionCommand request, CancellationToken cancellationToken)
        {
            // OrganizationIds is written as a JSON array. An empty list gives [], and a null list
            // gives JSON null, because Newtonsoft includes null values by default.
            var condition = new Domain.Entities.AccessLevels.UserConditionDefinition
            {
                Id = request.Id,
                Name = request.Name,
                Description = request.Description,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(
                    new BusinessLogic.Services.HelpDesk.RuleConditions.UserFromOrganizationConditionParams
                    {
                        OrganizationIds = request.OrganizationIds
                    })
            };

            // The base task is returned without awaiting, so no extra async state machine is
            // created here.
            return Handle(condition, cancellationToken);
        }
    }
}
