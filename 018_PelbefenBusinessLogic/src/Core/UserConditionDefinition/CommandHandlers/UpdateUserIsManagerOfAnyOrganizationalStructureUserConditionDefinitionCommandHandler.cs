/*
 * Rebuilds a condition on whether the user manages any organizational structure from an update
 * command. The single UserIsManagerOfAnyOrganizationalStructure value is serialized into JSON
 * through its params type and stored as the right operand. The id, name, description and operator
 * are copied from the command, and the built entity is handed to the inherited Handle overload.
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
    /// Handler za komandu <see cref="UpdateUserIsManagerOfAnyOrganizationalStructureUserConditionDefinitionCommand"/>.
    /// </summary>
    public class UpdateUserIsManagerOfAnyOrganizationalStructureUserConditionDefinitionCommandHandler
        : UpdateUserConditionDefinitionCommandHandler<UpdateUserIsManagerOfAnyOrganizationalStructureUserConditionDefinitionCommand>
    {
        public UpdateUserIsManagerOfAnyOrganizationalStructureUserConditionDefinitionCommandHandler(DAOContext context,
            IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// No async keyword here, so an exception thrown while building the entity propagates
        /// straight to the caller.
        /// </summary>
        public override Task<ICommandResult> Handle(UpdateUserIsManagerOfAnyOrganizationalStructureUserConditionDefinitionCommand request, CancellationToken cancellationToken)
        {
            // The right operand is a one-key JSON object named after the params property
            // UserIsManagerOfAnyOrganizationalStructure. The value is copied from the command
            // without any checks or defaults.
            var condition = new Domain.Entities.AccessLevels.UserConditionDefinition
            {
                Id = request.Id,
                Name = request.Name,
                Description = request.Description,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(
                    new BusinessLogic.Services.HelpDesk.RuleConditions.UserIsManagerOfAnyOrganizationalStructureConditionParams
                    {
                        UserIsManagerOfAnyOrganizationalStructure = request.UserIsManagerOfAnyOrganizationalStructure
                    })
            };

            // The base overload's task is returned directly.
            return Handle(condition, cancellationToken);
        }
    }
}
