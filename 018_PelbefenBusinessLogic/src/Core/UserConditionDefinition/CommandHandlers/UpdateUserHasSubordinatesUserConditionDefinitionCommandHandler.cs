/*
 * Rebuilds a condition on whether the user has subordinates from an update command. The single
 * UserHasSubordinates value is wrapped in UserHasSubordinatesConditionParams and stored as JSON in
 * the right operand, next to the copied id, name, description and operator. The entity then goes
 * to the inherited Handle overload.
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
    /// Handler za komandu <see cref="UpdateUserHasSubordinatesUserConditionDefinitionCommand"/>.
    /// </summary>
    public class UpdateUserHasSubordinatesUserConditionDefinitionCommandHandler
        : UpdateUserConditionDefinitionCommandHandler<UpdateUserHasSubordinatesUserConditionDefinitionCommand>
    {
        public UpdateUserHasSubordinatesUserConditionDefinitionCommandHandler(DAOContext context,
            IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Synchronous up to the base call, so a throw while serializing reaches the caller
        /// directly instead of inside the task.
        /// </summary>
        public override Task<ICommandResult> Handle(UpdateUserHasSubordinatesUserConditionDefinitionCommand request, CancellationToken cancellationToken)
        {
            // The right operand is a one-key JSON object, {"UserHasSubordinates":...}. The value
            // written is whatever the command carries, with no defaulting applied here.
            var condition = new Domain.Entities.AccessLevels.UserConditionDefinition
            {
                Id = request.Id,
                Name = request.Name,
                Description = request.Description,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(
                    new BusinessLogic.Services.HelpDesk.RuleConditions.UserHasSubordinatesConditionParams
                    {
                        UserHasSubordinates = request.UserHasSubordinates
                    })
            };

            // The base overload's task is returned unchanged.
            return Handle(condition, cancellationToken);
        }
    }
}
