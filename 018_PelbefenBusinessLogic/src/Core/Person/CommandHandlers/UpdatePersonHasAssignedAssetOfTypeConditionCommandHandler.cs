/*
 * Updates an existing rule condition that checks whether a person has assets of given types. The
 * request's Id, name, field, operator and rule id are copied onto a RuleConditionDefinition. Value
 * and AssetTypeIds are serialized together into RightOperandValue. The base update handler's
 * Handle saves the result.
 */
namespace Pelbefen.BusinessLogic.Core.Person.CommandHandlers
{
    using AutoMapper;
    using Newtonsoft.Json;
    using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
    using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Domain.Entities.HelpDesk;
    using Pelbefen.Web.DTO.Common.Commands;
    using Pelbefen.Web.DTO.Core.Person.Commands;

    public class UpdatePersonHasAssignedAssetOfTypeConditionCommandHandler : UpdateConditionCommandHandler<UpdatePersonHasAssignedAssetOfTypeConditionCommand>
    {
        public UpdatePersonHasAssignedAssetOfTypeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdatePersonHasAssignedAssetOfTypeConditionCommand request, CancellationToken cancellationToken)
        {
            // The whole params object is rewritten, so the AssetTypeIds list sent in the request
            // replaces the stored one as a unit. ConditionType is left at its default here.
            var ruleCondition = new RuleConditionDefinition()
            {
                Id = request.Id,
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new PersonHasAssignedAssetOfTypeConditionParams()
                {
                    Value = request.Value,
                    AssetTypeIds = request.AssetTypeIds
                }),
                RuleId = request.RuleId,
            };

            // The Id set on the definition picks the condition that the base update modifies.
            return await this.Handle(ruleCondition, cancellationToken);
        }
    }
}
