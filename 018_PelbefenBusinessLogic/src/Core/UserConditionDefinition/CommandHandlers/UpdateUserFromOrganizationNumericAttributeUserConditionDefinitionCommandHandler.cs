/*
 * Maps an update command for a condition on the user's organizations having a numeric attribute
 * value into a UserConditionDefinition and forwards it to the inherited Handle overload for the
 * entity. The fixed left operand names the rule. The caller's operator decides how the value is
 * compared with the threshold. The attribute definition id and ThresholdValue are serialized
 * together as the JSON right operand, and the conditional group id is copied across.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using AutoMapper;

using MediatR;

using Newtonsoft.Json;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.Core.UserConditionDefinition.CommandHandlers
{
    /// <summary>
    /// Handler za komandu <see cref="UpdateUserFromOrganizationNumericAttributeUserConditionDefinitionCommand"/>.
    /// </summary>
    public class UpdateUserFromOrganizationNumericAttributeUserConditionDefinitionCommandHandler
        : UpdateUserConditionDefinitionCommandHandler<UpdateUserFromOrganizationNumericAttributeUserConditionDefinitionCommand>
    {
        /// <summary>
        /// The dependencies are forwarded to the base handler, whose _context is read in Handle.
        /// </summary>
        public UpdateUserFromOrganizationNumericAttributeUserConditionDefinitionCommandHandler(DAOContext context,
            IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdateUserFromOrganizationNumericAttributeUserConditionDefinitionCommand request, CancellationToken cancellationToken)
        {
            var attribute = (await _context.AttributeDefinitionDAORepository.GetAsync(request.AttributeDefinitionId)).Data.FirstOrDefault();


            // ThresholdValue and AttributeDefinitionId sit side by side in the JSON object. The
            // operator stays a separate plain string, so both fields must be read together to know
            // the full comparison.
            var condition = new Domain.Entities.AccessLevels.UserConditionDefinition
            {
                Id = request.Id,
                Name = request.Name,
                Description = request.Description,
                LeftOperandValue = "User.Organizations.WithNumericAttributeValue",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new BusinessLogic.Services.HelpDesk.RuleConditions.UserOrganizationWithNumericAttributeValueConditionParams
                {
                    AttributeDefinitionId = request.AttributeDefinitionId,
                    ThresholdValue = request.ThresholdValue
                }),
                UserConditionalGroupId = request.UserConditionalGroupId
            };


            // The entity goes through the base overload, and its command result is returned as is.
            return await Handle(condition, cancellationToken);
        }
    }


}
