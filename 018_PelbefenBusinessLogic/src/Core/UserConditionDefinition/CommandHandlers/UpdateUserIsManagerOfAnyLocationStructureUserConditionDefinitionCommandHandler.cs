/*
 * Rebuilds a condition on whether the user manages any location structure from an update command.
 * The single UserIsManagerOfAnyLocationStructure value is wrapped in its params type and
 * serialized to JSON as the right operand. The id, name, description and operator come straight
 * from the command, and the finished entity goes to the inherited Handle overload.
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
    /// Handler za komandu <see cref="UpdateUserIsManagerOfAnyLocationStructureUserConditionDefinitionCommand"/>.
    /// </summary>
    public class UpdateUserIsManagerOfAnyLocationStructureUserConditionDefinitionCommandHandler
        : UpdateUserConditionDefinitionCommandHandler<UpdateUserIsManagerOfAnyLocationStructureUserConditionDefinitionCommand>
    {
        public UpdateUserIsManagerOfAnyLocationStructureUserConditionDefinitionCommandHandler(DAOContext context,
            IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The method is synchronous, so a JsonConvert failure reaches the caller directly rather
        /// than as a faulted task.
        /// </summary>
        public override Task<ICommandResult> Handle(UpdateUserIsManagerOfAnyLocationStructureUserConditionDefinitionCommand request, CancellationToken cancellationToken)
        {
            // The stored JSON has the single key UserIsManagerOfAnyLocationStructure, taken from
            // the params type's property name. Renaming that property therefore changes the stored
            // text.
            var condition = new Domain.Entities.AccessLevels.UserConditionDefinition
            {
                Id = request.Id,
                Name = request.Name,
                Description = request.Description,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(
                    new BusinessLogic.Services.HelpDesk.RuleConditions.UserIsManagerOfAnyLocationStructureConditionParams
                    {
                        UserIsManagerOfAnyLocationStructure = request.UserIsManagerOfAnyLocationStructure
                    })
            };

            // The base task is returned as is, and its result is the handler's result.
            return Handle(condition, cancellationToken);
        }
    }
}
