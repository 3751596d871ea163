/*
 * Builds a help-desk rule condition that tests a text field of a mobile device and hands it to the
 * shared CreateConditionCommandHandler logic along with the parent condition details. The field
 * name is stored as the left operand. It also picks the condition type by substring match against
 * three RuleConditionType member names, in a fixed order. The searched phrase is stored as JSON in
 * the right operand.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.AgentsInventory.RuleConditionDefinitions.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.BusinessLogic.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.RuleConditionDefinition
{
    /// <summary>
    /// Handler for create condition
    /// </summary>
    public class CreateMobileDeviceTextFieldConditionCommandHandler : CreateConditionCommandHandler<CreateMobileDeviceTextFieldRuleConditionCommand>
    {
        public CreateMobileDeviceTextFieldConditionCommandHandler(DAOContext context,
            IMapper mapper) : base(context, mapper)
        { }

        public override async Task<ICommandResult> Handle(CreateMobileDeviceTextFieldRuleConditionCommand request,
            CancellationToken cancellationToken)
        {
            // Stays null when FieldName contains none of the three names. The condition is still
            // built and passed on with a null type.
            int? contionTypeValue = default;
            // Contains is an ordinal, case-sensitive substring test, and the first match wins. For
            // example, a FieldName of "Agent.MobileDeviceName" selects MobileDeviceName, while
            // "agent.mobiledevicename" matches nothing and leaves the type null.
            if (request.FieldName.Contains(RuleConditionType.MobileDeviceName.ToString()))
            {
                contionTypeValue = (int)RuleConditionType.MobileDeviceName;
            }
            else if (request.FieldName.Contains(RuleConditionType.MobileDeviceModel.ToString()))
            {
                contionTypeValue = (int)RuleConditionType.MobileDeviceModel;
            }
            else if (request.FieldName.Contains(RuleConditionType.MobileDeviceImeiNo.ToString()))
            {
                contionTypeValue = (int)RuleConditionType.MobileDeviceImeiNo;
            }

            // The phrase is wrapped in MobileDeviceTextFieldConditionParams and serialized with
            // Newtonsoft.Json, so anything reading RightOperandValue must deserialize it into that
            // same shape.
            var cond = new Domain.Entities.HelpDesk.RuleConditionDefinition
            {
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new MobileDeviceTextFieldConditionParams() { SearchedPhrase = request.SearchedPhrase }),
                RuleId = request.RuleId,
                ConditionType = contionTypeValue,
            };

            // Persisting the condition and linking it under the parent condition id and result are
            // done by the base overload. This method only builds the entity.
            return await Handle(cond, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
