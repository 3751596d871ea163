/*
 * Creates a workflow condition on the specific assets linked to an issue. It fills a new
 * WorkflowCondition from the command, hands it to the inherited Handle overload of
 * CreateWorkflowConditionCommandHandler and returns that result. The selected asset ids go into
 * IssueAssetConditionParams and are stored as JSON in RightOperandValue. ConditionType is fixed to
 * IssueAsset.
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

public class CreateIssueAssetWorkflowConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueAssetWorkflowConditionCommand>
{
    public CreateIssueAssetWorkflowConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override async Task<ICommandResult> Handle(CreateIssueAssetWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // The left operand is the request's FieldName, copied as given. Of the condition settings,
        // only ConditionType is decided here; the operator, kind and pending, expected-result and
        // periodic-check flags all come from the request.
        var workflowCondition = new Domain.Entities.HelpDesk.Workflows.WorkflowCondition()
        {
            Name = request.Name,
            LeftOperandValue = request.FieldName,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueAssetConditionParams
            {
                AssetIds = request.AssetIds,
            }),
            WorkflowId = request.WorkflowId,
            ConditionKind = (int)request.ConditionKind,
            ConditionType = (int)global::Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAsset,
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        var result = await Handle(workflowCondition, request, cancellationToken);

        return result;
    }
}
