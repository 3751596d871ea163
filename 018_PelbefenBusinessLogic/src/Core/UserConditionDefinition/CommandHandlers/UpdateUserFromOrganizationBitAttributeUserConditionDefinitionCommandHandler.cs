/*
 * Turns an update command for a condition on the user's organizations having a yes/no attribute
 * value into a UserConditionDefinition entity, then hands it to the inherited Handle overload that
 * takes that entity. The condition is stored as text: a fixed left operand, the fixed operator
 * "IS", and a JSON right operand holding the attribute definition id and the wanted value.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using AutoMapper;

using MediatR;

using Newtonsoft.Json;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.Core.UserConditionDefinition.CommandHandlers
{
    /// <summary>
    /// Handler za komandu <see cref="UpdateUserFromOrganizationBitAttributeUserConditionDefinitionCommand"/>.
    /// </summary>
    public class UpdateUserFromOrganizationBitAttributeUserConditionDefinitionCommandHandler
        : UpdateUserConditionDefinitionCommandHandler<UpdateUserFromOrganizationBitAttributeUserConditionDefinitionCommand>
    {
        /// <summary>
        /// The context and mapper go to the base handler, which supplies the _context that Handle
        /// reads.
        /// </summary>
        public UpdateUserFromOrganizationBitAttributeUserConditionDefinitionCommandHandler(DAOContext context,
            IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdateUserFromOrganizationBitAttributeUserConditionDefinitionCommand request, CancellationToken cancellationToken)
        {
            var attribute = (await _context.AttributeDefinitionDAORepository.GetAsync(request.AttributeDefinitionId)).Data.FirstOrDefault();


            // Operator is the literal "IS" and is not taken from the command. RightOperandValue is
            // a JSON string such as {"AttributeDefinitionId":...,"Value":...}, built from the
            // params type's property names, so renaming those properties changes what gets stored.
            var condition = new Domain.Entities.AccessLevels.UserConditionDefinition
            {
                Id = request.Id,
                Name = request.Name,
                Description = request.Description,
                LeftOperandValue = "User.Organizations.WithBitAttributeValue",
                Operator = "IS",
                RightOperandValue = JsonConvert.SerializeObject(new BusinessLogic.Services.HelpDesk.RuleConditions.UserOrganizationWithBitAttributeValueConditionParams
                {
                    AttributeDefinitionId = request.AttributeDefinitionId,
                    Value = request.Value
                }),
                UserConditionalGroupId = request.UserConditionalGroupId
            };


            // The base overload's result is awaited and returned unchanged.
            return await Handle(condition, cancellationToken);
        }
    }


}
