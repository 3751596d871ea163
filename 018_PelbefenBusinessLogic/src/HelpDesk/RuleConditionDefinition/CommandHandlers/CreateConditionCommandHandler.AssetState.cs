/*
 * Creates a rule condition that tests an asset's state against a list of asset state IDs. The
 * command's fields are copied onto a new RuleConditionDefinition. The ID list is wrapped in
 * AssetStateConditionParams and stored as JSON, and the result comes from the base handler's
 * shared overload.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinition.CommandHandlers;

public class CreateAssetStateRuleConditionCommandHandler(DAOContext context, IMapper mapper)
	: CreateConditionCommandHandler<CreateAssetStateRuleConditionCommand>(context, mapper)
{
    public async override Task<ICommandResult> Handle(CreateAssetStateRuleConditionCommand request, CancellationToken cancellationToken)
    {
        // The left operand is the fixed text "AssetState.Id". Only the right operand varies with
        // the request, holding the serialized AssetStateIds.
        var entity = new Domain.Entities.HelpDesk.RuleConditionDefinition()
        {
            Name = request.Name,
            LeftOperandValue = "AssetState.Id",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new AssetStateConditionParams()
            {
	            AssetStateIds = request.AssetStateIds
            }),
            RuleId = request.RuleId,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.AssetState
        };

        // The parent condition ID and parent result travel alongside the entity to the inherited
        // Handle overload rather than being set on it.
        return await this.Handle(entity, request.ParentConditionId, request.ParentConditionResult,
            cancellationToken);
    }
}
