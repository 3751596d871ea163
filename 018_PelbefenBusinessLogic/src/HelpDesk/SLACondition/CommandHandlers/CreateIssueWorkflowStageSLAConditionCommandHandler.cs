/*
 * Creates an SLA condition that matches issues by workflow stage. Handle stores the fixed left
 * operand "IssueWorkflowStage.Id" and serializes the requested stage IDs into
 * IssueWorkflowStageConditionParams. It sets the IssueWorkflowStage condition type and delegates
 * to the base Handle overload, which adds the Id, DralaDexId and next OrderIndex and commits.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.HelpDesk.SLACondition.CommandHandlers;

public  class CreateIssueWorkflowStageSLAConditionCommandHandler : 
    CreateSLAConditionCommandHandler<CreateIssueWorkflowStageSLAConditionCommand>
{
    public CreateIssueWorkflowStageSLAConditionCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(CreateIssueWorkflowStageSLAConditionCommand request, CancellationToken cancellationToken)
    {
        var condition = new Domain.Entities.HelpDesk.SLACondition
        {
            Name = request.Name,
            ActionType = request.ActionType,
            LeftOperandValue = "IssueWorkflowStage.Id",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueWorkflowStageConditionParams
            {
                IssueWorkflowStageIds = request.IssueWorkflowStageIds 
            }),
            SLADefinitionId = request.SLADefinitionId,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueWorkflowStage,
        };
        return await Handle(condition, cancellationToken);

    }

}
