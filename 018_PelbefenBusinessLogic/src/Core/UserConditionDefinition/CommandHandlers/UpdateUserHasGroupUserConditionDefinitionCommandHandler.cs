/*
 * Rebuilds a "user has group" condition from an update command. The group filter is expressed two
 * ways in one JSON right operand: a list of group ids and a name regex. Both are serialized
 * together next to the copied id, name, description and operator, and the entity is passed to the
 * inherited Handle overload.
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
    /// Handler za komandu <see cref="UpdateUserHasGroupUserConditionDefinitionCommand"/>.
    /// </summary>
    public class UpdateUserHasGroupUserConditionDefinitionCommandHandler
        : UpdateUserConditionDefinitionCommandHandler<UpdateUserHasGroupUserConditionDefinitionCommand>
    {
        public UpdateUserHasGroupUserConditionDefinitionCommandHandler(DAOContext context,
            IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Not marked async, so failures while building the entity throw straight to the caller.
        /// </summary>
        public override Task<ICommandResult> Handle(UpdateUserHasGroupUserConditionDefinitionCommand request, CancellationToken cancellationToken)
        {
            // Both UserGroupIds and UserGroupNameRegex are always written. If one is null it still
            // appears as JSON null under default Newtonsoft settings, so the stored text always
            // carries both keys.
            var condition = new Domain.Entities.AccessLevels.UserConditionDefinition
            {
                Id = request.Id,
                Name = request.Name,
                Description = request.Description,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(
                    new BusinessLogic.Services.HelpDesk.RuleConditions.UserHasGroupConditionParams
                    {
                        UserGroupIds = request.UserGroupIds,
                        UserGroupNameRegex = request.UserGroupNameRegex
                    })
            };

            // The base task is returned as is.
            return Handle(condition, cancellationToken);
        }
    }
}
