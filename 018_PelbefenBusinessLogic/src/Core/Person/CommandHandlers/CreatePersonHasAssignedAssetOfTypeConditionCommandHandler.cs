/*
 * Creates a rule condition that checks whether a person has assigned assets of given types. The
 * request's name, field, operator and rule id are copied onto a RuleConditionDefinition. Both
 * Value and the AssetTypeIds list are packed together as JSON in RightOperandValue. The base
 * create handler's Handle saves it under the parent condition.
 */
using Pelbefen.Shared.Helpdesk;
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

    public class CreatePersonHasAssignedAssetOfTypeConditionCommandHandler : CreateConditionCommandHandler<CreatePersonHasAssignedAssetOfTypeConditionCommand>
    {
        public CreatePersonHasAssignedAssetOfTypeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreatePersonHasAssignedAssetOfTypeConditionCommand request, CancellationToken cancellationToken)
        {
            // The serialized PersonHasAssignedAssetOfTypeConditionParams carries both Value and
            // AssetTypeIds in one JSON string. ConditionType records PersonHasAssignedAssetOfType
            // as an int to match that params type.
            var ruleCondition = new RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new PersonHasAssignedAssetOfTypeConditionParams()
                {
                    Value = request.Value,
                    AssetTypeIds = request.AssetTypeIds
                }),
                RuleId = request.RuleId,
                ConditionType = (int)RuleConditionType.PersonHasAssignedAssetOfType
            };

            // The parent id and parent result are handed to the base Handle alongside the
            // definition.
            return await this.Handle(ruleCondition, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
