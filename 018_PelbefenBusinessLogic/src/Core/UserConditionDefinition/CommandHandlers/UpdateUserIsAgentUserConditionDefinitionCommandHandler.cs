/*
 * Rebuilds a condition on whether the user is an agent from an update command. The command's
 * UserIsAgent value is wrapped in UserIsAgentConditionParams and serialized to JSON as the right
 * operand. The id, name, description and operator are copied as is, and the entity is passed to
 * the inherited Handle overload.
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
    /// Handler za komandu <see cref="UpdateUserIsAgentUserConditionDefinitionCommand"/>.
    /// </summary>
    public class UpdateUserIsAgentUserConditionDefinitionCommandHandler
        : UpdateUserConditionDefinitionCommandHandler<UpdateUserIsAgentUserConditionDefinitionCommand>
    {
        public UpdateUserIsAgentUserConditionDefinitionCommandHandler(DAOContext context,
            IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Not async, so exceptions while building the entity are thrown directly rather than
        /// wrapped in the returned task.
        /// </summary>
        public override Task<ICommandResult> Handle(UpdateUserIsAgentUserConditionDefinitionCommand request, CancellationToken cancellationToken)
        {
            // The right operand holds a single key, UserIsAgent. Its value is copied from the
            // command without any checks.
            var condition = new Domain.Entities.AccessLevels.UserConditionDefinition
            {
                Id = request.Id,
                Name = request.Name,
                Description = request.Description,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(
                    new BusinessLogic.Services.HelpDesk.RuleConditions.UserIsAgentConditionParams
                    {
                        UserIsAgent = request.UserIsAgent
                    })
            };

            // The task from the base overload is returned without awaiting.
            return Handle(condition, cancellationToken);
        }
    }
}
