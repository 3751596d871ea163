/*
 * Turns a create-asset-bit-attribute request into a rule condition entity and passes it to the
 * base handler's shared creation path. Handle uses the request's field name as the left operand,
 * wraps the request's value in a PersonHasAnyAssignAssetConditionParams object serialized to JSON
 * as the right operand, and fixes the condition type to AssetBitAttribute. It then calls the base
 * Handle overload with the parent condition id and result.
 */
using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;
using AutoMapper;
using System.Threading.Tasks;
using System.Threading;

namespace Pelbefen.BusinessLogic.CMDB.RuleConditionDefinition
{
    internal class CreateAssetBitAttributeRuleConditionCommandHandler : CreateConditionCommandHandler<CreateAssetBitAttributeRuleConditionCommand>
    {
       
        public CreateAssetBitAttributeRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {

        }

        public override async Task<ICommandResult> Handle(CreateAssetBitAttributeRuleConditionCommand request, CancellationToken cancellationToken)
        {
            Domain.Entities.HelpDesk.RuleConditionDefinition newCond = new Domain.Entities.HelpDesk.RuleConditionDefinition
            {
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new PersonHasAnyAssignAssetConditionParams { Value = request.Value }),
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.AssetBitAttribute
            };

            // The parent condition id and result travel separately from the entity, so this
            // override only has to build the condition itself.
            return await Handle(newCond, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
