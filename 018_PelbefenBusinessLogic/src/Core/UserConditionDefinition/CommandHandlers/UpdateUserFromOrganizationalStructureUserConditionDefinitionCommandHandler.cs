/*
 * Rebuilds a condition on the user's organizational structure from an update command. It copies
 * the id, name, description and operator, then stores the structure ids as a JSON right operand
 * built from UserFromOrganizationalStructureConditionParams. The resulting entity is passed to the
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
    /// Handler za komandu <see cref="UpdateUserFromOrganizationalStructureConditionDefinitionCommand"/>.
    /// </summary>
    public class UpdateUserFromOrganizationalStructureUserConditionDefinitionCommandHandler
        : UpdateUserConditionDefinitionCommandHandler<UpdateUserFromOrganizationalStructureConditionDefinitionCommand>
    {
        public UpdateUserFromOrganizationalStructureUserConditionDefinitionCommandHandler(DAOContext context,
            IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The method is synchronous up to the base call. A throw from JsonConvert therefore
        /// surfaces immediately rather than inside the returned task.
        /// </summary>
        public override Task<ICommandResult> Handle(UpdateUserFromOrganizationalStructureConditionDefinitionCommand request, CancellationToken cancellationToken)
        {
            // With default Newtonsoft settings, OrganizationalStructureIds becomes a JSON array
            // such as [..]. An empty collection gives [], and null gives null.
            var condition = new Domain.Entities.AccessLevels.UserConditionDefinition
            {
                Id = request.Id,
                Name = request.Name,
                Description = request.Description,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(
                    new BusinessLogic.Services.HelpDesk.RuleConditions.UserFromOrganizationalStructureConditionParams
                    {
                        OrganizationalStructureIds = request.OrganizationalStructureIds
                    })
            };

            // The base task is returned directly, and its result becomes this command's result.
            return Handle(condition, cancellationToken);
        }
    }
}
