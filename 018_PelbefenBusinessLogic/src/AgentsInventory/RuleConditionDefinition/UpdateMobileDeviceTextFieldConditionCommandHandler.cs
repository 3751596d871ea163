/*
 * Updates a mobile device text field condition. It builds a RuleConditionDefinition holding only
 * the id, name, operator and a freshly serialized searched phrase, then passes it to the base
 * UpdateConditionCommandHandler logic.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.AgentsInventory.RuleConditionDefinitions.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.RuleConditionDefinition
{
    /// <summary>
    /// Handler for update condition
    /// </summary>
    public class UpdateMobileDeviceTextFieldConditionCommandHandler : UpdateConditionCommandHandler<UpdateMobileDeviceTextFieldConditionCommand>
    {
        public UpdateMobileDeviceTextFieldConditionCommandHandler(DAOContext context,
            IMapper mapper) : base(context, mapper)
        { }

        public override async Task<ICommandResult> Handle(UpdateMobileDeviceTextFieldConditionCommand request,
            CancellationToken cancellationToken)
        {
            // LeftOperandValue, RuleId and ConditionType are left unset, so this entity carries no
            // new field name or type. What happens to those stored values is decided by the base
            // Handle.
            var condition = new Domain.Entities.HelpDesk.RuleConditionDefinition
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new MobileDeviceTextFieldConditionParams() { SearchedPhrase = request.SearchedPhrase })
            };

            return await Handle(condition, cancellationToken);
        }
    }
}
