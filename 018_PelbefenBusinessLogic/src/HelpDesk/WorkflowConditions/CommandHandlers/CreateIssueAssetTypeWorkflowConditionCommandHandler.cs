/*
 * Creates a workflow condition on an issue's asset type. It maps the create command onto a new
 * WorkflowCondition, passes it to the inherited Handle overload of
 * CreateWorkflowConditionCommandHandler and returns its result. The left operand is the request's
 * FieldName as given. The selected asset type ids are serialized to JSON through
 * IssueAssetTypeConditionParams, and ConditionType is fixed to IssueAssetType.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using MediatR;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers;

public class CreateIssueAssetTypeWorkflowConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueAssetTypeWorkflowConditionCommand>
{
    public CreateIssueAssetTypeWorkflowConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override async Task<ICommandResult> Handle(CreateIssueAssetTypeWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // Unlike handlers that hard-code a path such as "IssueCategory.Id", this one copies
        // FieldName unchanged, so the caller decides what the left operand names. Only
        // AssetTypeIds is set on the params object before serialization.
        var workflowCondition = new Domain.Entities.HelpDesk.Workflows.WorkflowCondition()
        {
            Name = request.Name,
            LeftOperandValue = request.FieldName,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueAssetTypeConditionParams
            {
                AssetTypeIds = request.AssetTypeIds,
            }),
            WorkflowId = request.WorkflowId,
            ConditionKind = (int)request.ConditionKind,
            ConditionType = (int)global::Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAssetType,
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        var result = await Handle(workflowCondition, request, cancellationToken);

        return result;
    }
}
