/*
 * Rebuilds a "user has role" condition from an update command. It copies the id, name, description
 * and operator, then serializes the role ids into a UserHasRoleConditionParams JSON right operand.
 * The built entity is handed to the inherited Handle overload, whose task is returned.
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
    /// Handler za komandu <see cref="UpdateUserHasRoleUserConditionDefinitionCommand"/>.
    /// </summary>
    public class UpdateUserHasRoleUserConditionDefinitionCommandHandler
        : UpdateUserConditionDefinitionCommandHandler<UpdateUserHasRoleUserConditionDefinitionCommand>
    {
        public UpdateUserHasRoleUserConditionDefinitionCommandHandler(DAOContext context,
            IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Because this method is synchronous, any exception raised while building the entity
        /// propagates directly to the caller.
        /// </summary>
        public override Task<ICommandResult> Handle(UpdateUserHasRoleUserConditionDefinitionCommand request, CancellationToken cancellationToken)
        {
            // RoleIds is stored as a JSON array under the key RoleIds. An empty collection
            // serializes to [] and a null one to null, with nothing filtered out.
            var condition = new Domain.Entities.AccessLevels.UserConditionDefinition
            {
                Id = request.Id,
                Name = request.Name,
                Description = request.Description,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(
                    new BusinessLogic.Services.HelpDesk.RuleConditions.UserHasRoleConditionParams
                    {
                        RoleIds = request.RoleIds
                    })
            };

            // The base task is returned directly, with no await.
            return Handle(condition, cancellationToken);
        }
    }
}
