/*
 * Rebuilds an issue-asset-type condition from its update command and passes it, with the request,
 * to the inherited update Handle. The request's Id, name, operator and result settings are copied,
 * and its FieldName becomes the left operand. Its AssetTypeIds are serialized into
 * RightOperandValue as JSON.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers
{
    using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;
    public class UpdateIssueAssetTypeWorkflowConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateIssueAssetTypeWorkflowConditionCommand>
    {
        public UpdateIssueAssetTypeWorkflowConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdateIssueAssetTypeWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // The left operand comes from the request here rather than from a fixed text.
            // WorkflowId, ConditionKind and ConditionType are left unset on this object.
            var condition = new WorkflowCondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                LeftOperandValue = request.FieldName,
                RightOperandValue = JsonConvert.SerializeObject(new IssueAssetTypeConditionParams() { AssetTypeIds = request.AssetTypeIds }),
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled,
            };

            return await Handle(condition, request, cancellationToken);
        }
    }
}
