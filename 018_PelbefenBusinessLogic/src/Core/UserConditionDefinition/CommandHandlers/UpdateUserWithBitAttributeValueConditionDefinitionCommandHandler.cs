/*
 * Rebuilds a condition on the user having a given yes/no attribute value from an update command.
 * The attribute definition id and the wanted value are serialized together through
 * UserWithBitAttributeValueConditionParams as the JSON right operand. The id, name, description
 * and operator are copied from the command, and the entity goes to the inherited Handle overload.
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
    /// Handler za komandu <see cref="UpdateUserWithBitAttributeValueConditionDefinitionCommand"/>.
    /// </summary>
    public class UpdateUserWithBitAttributeValueConditionDefinitionCommandHandler
        : UpdateUserConditionDefinitionCommandHandler<UpdateUserWithBitAttributeValueConditionDefinitionCommand>
    {
        public UpdateUserWithBitAttributeValueConditionDefinitionCommandHandler(DAOContext context,
            IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The method is synchronous up to the base call, so a throw while serializing reaches the
        /// caller directly.
        /// </summary>
        public override Task<ICommandResult> Handle(UpdateUserWithBitAttributeValueConditionDefinitionCommand request, CancellationToken cancellationToken)
        {
            // The operator comes from the command here, whereas the organization-level bit handler
            // fixes it to "IS". The JSON holds both AttributeDefinitionId and Value, for example
            // {"AttributeDefinitionId":...,"Value":...}.
            var condition = new Domain.Entities.AccessLevels.UserConditionDefinition
            {
                Id = request.Id,
                Name = request.Name,
                Description = request.Description,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(
                    new BusinessLogic.Services.HelpDesk.RuleConditions.UserWithBitAttributeValueConditionParams
                    {
                        AttributeDefinitionId = request.AttributeDefinitionId,
                        Value = request.Value
                    })
            };

            // The base task is returned without awaiting.
            return Handle(condition, cancellationToken);
        }
    }
}
