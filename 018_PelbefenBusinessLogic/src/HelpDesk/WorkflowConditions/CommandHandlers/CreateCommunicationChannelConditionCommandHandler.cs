/*
 * Creates a workflow condition that tests an issue's communication channel. It fills a new
 * WorkflowCondition from the create command, passes it to the inherited Handle overload of
 * CreateWorkflowConditionCommandHandler and returns that result. The left operand is the fixed
 * path "IssueCommunicationChannel.Id". The chosen channel ids are serialized to JSON through
 * CommunicationChannelConditionParams as the right operand. ConditionType is always
 * IssueCommunicationChannel, so the request cannot choose it.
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

public class CreateCommunicationChannelConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateCommunicationChannelWorkflowConditionCommand>
{
    public CreateCommunicationChannelConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override async Task<ICommandResult> Handle(CreateCommunicationChannelWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // ConditionKind comes from the request and is stored as its int enum value. The operator
        // and the pending, expected-result and periodic-check flags are copied from the request as
        // given.
        var workflowCondition = new Domain.Entities.HelpDesk.Workflows.WorkflowCondition()
        {
            Name = request.Name,
            LeftOperandValue = "IssueCommunicationChannel.Id",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new CommunicationChannelConditionParams { CommunicationChannelIds = request.CommunicationChannelIds }),
            WorkflowId = request.WorkflowId,
            ConditionKind = (int)request.ConditionKind,
            ConditionType = (int)global::Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCommunicationChannel,
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        var result = await Handle(workflowCondition, request, cancellationToken);

        return result;
    }
}
