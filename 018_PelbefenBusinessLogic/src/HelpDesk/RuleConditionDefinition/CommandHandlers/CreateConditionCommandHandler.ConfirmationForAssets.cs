/*
 * Creates a rule condition about confirmation for assets. Unlike the ID-list conditions, its right
 * operand carries a single ConfirmationAssetState value. That value is serialized as JSON inside
 * ConfirmationForAssetsConditionParams. The entity is then handed, with its parent condition data,
 * to the inherited create logic.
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

public class CreateConfirmationForAssetsRuleConditionCommandHandler(DAOContext context, IMapper mapper)
	: CreateConditionCommandHandler<CreateConfirmationForAssetsRuleConditionCommand>(context, mapper)
{
    public async override Task<ICommandResult> Handle(CreateConfirmationForAssetsRuleConditionCommand request, CancellationToken cancellationToken)
    {
        // The left operand is fixed to "ConfirmationForAsset.Id". The condition type is the
        // ConfirmationForAsset enum member stored as int.
        var entity = new Domain.Entities.HelpDesk.RuleConditionDefinition()
        {
            Name = request.Name,
            LeftOperandValue = "ConfirmationForAsset.Id",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new ConfirmationForAssetsConditionParams()
            {
	            ConfirmationAssetState = request.ConfirmationAssetState
            }),
            RuleId = request.RuleId,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.ConfirmationForAsset
        };

        // Whatever ICommandResult the base overload produces is returned unchanged.
        return await this.Handle(entity, request.ParentConditionId, request.ParentConditionResult,
            cancellationToken);
    }
}
