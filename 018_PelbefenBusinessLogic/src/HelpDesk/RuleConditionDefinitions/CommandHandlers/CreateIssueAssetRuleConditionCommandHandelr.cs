/*
 * Builds an issue-asset condition that checks a caller-named field against a set of asset ids. The
 * ids are serialized into the right operand, and the entity is given to the base Handle overload
 * along with the parent condition id and result. No asset id is checked here.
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
    public class CreateIssueAssetRuleConditionCommandHandelr : CreateConditionCommandHandler<CreateIssueAssetRuleConditionCommand>
    {
        public CreateIssueAssetRuleConditionCommandHandelr(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        public override async Task<ICommandResult> Handle(CreateIssueAssetRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // The left operand is the caller-supplied FieldName, not a fixed path. This differs
            // from the status, type and author handlers.
            var dataModel = new RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueAssetConditionParams()
                {
                    AssetIds = request.AssetIds,
                }),
                RuleId = request.RuleId,
                ConditionType = 28
            };
            // The return value is the base overload's result.
            return await Handle(dataModel, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
