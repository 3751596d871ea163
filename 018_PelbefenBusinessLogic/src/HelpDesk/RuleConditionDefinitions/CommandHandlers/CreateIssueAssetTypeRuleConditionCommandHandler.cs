/*
 * Builds an issue-asset-type condition. It takes a field name and operator from the request and
 * serializes the chosen asset type ids as the right operand. The entity goes to the base Handle
 * overload with the parent condition id and result. It mirrors the asset handler but stores type
 * ids and uses a different ConditionType.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class CreateIssueAssetTypeRuleConditionCommandHandler : CreateConditionCommandHandler<CreateIssueAssetTypeRuleConditionCommand>
    {
        public CreateIssueAssetTypeRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        public override async Task<ICommandResult> Handle(CreateIssueAssetTypeRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // FieldName is stored as the left operand unchanged. ConditionType 27 is the only
            // difference from the asset handler's 28 apart from the params class.
            var dataModel = new RuleConditionDefinition()
                {
                    Name = request.Name,
                    LeftOperandValue = request.FieldName,
                    Operator = request.Operator,
                    RightOperandValue = JsonConvert.SerializeObject(new IssueAssetTypeConditionParams()
                    {
                        AssetTypeIds = request.AssetTypeIds,
                    }),
                    RuleId = request.RuleId,
                    ConditionType = 27
                };
            // Parent linkage is handed on unchanged, so nesting is handled by the base overload.
            return await Handle(dataModel, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
