/*
 * Builds a condition on the user's organizations having a dictionary attribute value, then passes
 * it to the inherited Handle overload for the entity. It first loads the referenced attribute
 * definition. If that definition is a dictionary reference, the command's raw id strings are
 * replaced by values loaded from the dictionary value repository, so the serialized params carry
 * those values. Otherwise the strings pass through untouched. The entity gets a fixed left
 * operand, the command's operator, the JSON params and the conditional group id.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using AutoMapper;

using MediatR;

using Newtonsoft.Json;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.Core.UserConditionDefinition.CommandHandlers
{
    /// <summary>
    /// Handler za komandu <see cref="UpdateUserFromOrganizationDictionaryAttributeUserConditionDefinitionCommand"/>.
    /// </summary>
    public class UpdateUserFromOrganizationDictionaryAttributeUserConditionDefinitionCommandHandler
        : UpdateUserConditionDefinitionCommandHandler<UpdateUserFromOrganizationDictionaryAttributeUserConditionDefinitionCommand>
    {
        public UpdateUserFromOrganizationDictionaryAttributeUserConditionDefinitionCommandHandler(DAOContext context,
            IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdateUserFromOrganizationDictionaryAttributeUserConditionDefinitionCommand request, CancellationToken cancellationToken)
        {
            // The first entry of the returned Data is taken so that its DataType can choose the
            // branch below.
            var attribute = (await _context.AttributeDefinitionDAORepository.GetAsync(request.AttributeDefinitionId)).Data.FirstOrDefault();

            if (attribute.DataType == AttributeDataType.DictionaryReference)
            {
                // Each string is parsed with new Guid, which throws FormatException on text that
                // is not a Guid, before any lookup runs. The command object itself is overwritten,
                // which is how the serialization below picks up the resolved values.
                request.DictionaryValues = await _context.DictionaryValueRepository.GetValues(request.DictionaryValues.Select(x => new Guid(x)));
            }

            // The operator comes from the command, unlike the bit variant's fixed "IS".
            // UserConditionalGroupId is copied so that the definition keeps its group.
            var condition = new Domain.Entities.AccessLevels.UserConditionDefinition
            {
                Id = request.Id,
                Name = request.Name,
                Description = request.Description,
                LeftOperandValue = "User.Organizations.WithDictionaryAttributeValue",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new BusinessLogic.Services.HelpDesk.RuleConditions.UserOrganizationWithDictionaryAttributeValueConditionParams
                {
                    AttributeDefinitionId = request.AttributeDefinitionId,
                    DictionaryValues = request.DictionaryValues
                }),
                UserConditionalGroupId = request.UserConditionalGroupId
            };


            // The base overload's result is awaited and passed back as this handler's result.
            return await Handle(condition, cancellationToken);
        }
    }
}
