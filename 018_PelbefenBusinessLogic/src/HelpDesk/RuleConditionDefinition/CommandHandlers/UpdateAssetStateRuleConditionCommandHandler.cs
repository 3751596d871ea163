/*
 * Three handlers that update existing rule conditions for asset organizational structure, asset
 * state and asset confirmation. Each builds a rule condition entity carrying only Id, Name,
 * Operator, left operand and a JSON right operand, then calls the inherited two-argument Handle of
 * UpdateConditionCommandHandler. Unlike the create handlers, they set neither RuleId nor
 * ConditionType, and they pass no parent linkage. The left operand comes from the command's
 * FieldName rather than from a constant.
 */
using AutoMapper;

using MediatR;

using Newtonsoft.Json;

using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinition.CommandHandlers
{
    /// <summary>
    /// Updates a condition whose right operand is a list of organizational structure ids.
    /// </summary>
    public class UpdateAssetOrganizationalStructureConditionCommandHandler(
       DAOContext context,
       IMapper mapper) : UpdateConditionCommandHandler<UpdateAssetOrganizationalStructureConditionCommand>(context, mapper)
    {
        public override async Task<ICommandResult> Handle(UpdateAssetOrganizationalStructureConditionCommand request, CancellationToken cancellationToken)
        {
            // Id identifies the condition to update. Any entity property not set here keeps its
            // default value on this new instance, and how those defaults are treated is left to
            // the base overload.
            Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition ruleCondition = new()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                LeftOperandValue = request.FieldName,
                RightOperandValue = JsonConvert.SerializeObject(new AssetOrganizationalStructureConditionParams() { AssetOrganizationalStructureIds = request.AssetOrganizationalStructureIds }),
            };


            // Unlike the create path, the update overload receives only the entity and the
            // cancellation token.
            return await Handle(ruleCondition, cancellationToken);
        }
    }


    /// <summary>
    /// Updates a condition whose right operand is a list of asset state ids.
    /// </summary>
    public class UpdateAssetStateRuleConditionCommandHandler(
       DAOContext context,
       IMapper mapper) : UpdateConditionCommandHandler<UpdateAssetStateRuleConditionCommand>(context, mapper)
    {
        public override async Task<ICommandResult> Handle(UpdateAssetStateRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // Same shape as the organizational structure update: FieldName becomes the left
            // operand, and the state ids are serialized into AssetStateConditionParams.
            Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition ruleCondition = new()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                LeftOperandValue = request.FieldName,
                RightOperandValue = JsonConvert.SerializeObject(new AssetStateConditionParams() { AssetStateIds = request.AssetStateIds }),
            };


            // Returns the base overload's result unchanged.
            return await Handle(ruleCondition, cancellationToken);
        }
    }

    /// <summary>
    /// Updates a condition that checks asset confirmation state.
    /// </summary>
    public class UpdateConfirmationForAssetsRuleConditionCommandHandler(
       DAOContext context,
       IMapper mapper) : UpdateConditionCommandHandler<UpdateConfirmationForAssetsRuleConditionCommand>(context, mapper)
    {
        public override async Task<ICommandResult> Handle(UpdateConfirmationForAssetsRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // The right operand holds a single ConfirmationAssetState value rather than an id
            // list, wrapped in ConfirmationForAssetsConditionParams and serialized to JSON.
            Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition ruleCondition =
                new()
                {
                    Id = request.Id,
                    Name = request.Name,
                    Operator = request.Operator,
                    LeftOperandValue = request.FieldName,
                    RightOperandValue = JsonConvert.SerializeObject(new ConfirmationForAssetsConditionParams()
                    {
                        ConfirmationAssetState = request.ConfirmationAssetState
                    }),
                };

            // Delegates to the two-argument base overload, like the other update handlers.
            return await Handle(ruleCondition, cancellationToken);
        }
    }
}
