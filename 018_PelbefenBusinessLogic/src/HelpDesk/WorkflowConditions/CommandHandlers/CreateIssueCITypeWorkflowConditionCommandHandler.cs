/*
 * Creates a workflow condition on the configuration item type of an issue. It maps the command
 * onto a new WorkflowCondition, passes it to the inherited Handle overload of
 * CreateWorkflowConditionCommandHandler and returns the result. The selected
 * ConfigurationItemTypeIds are serialized through IssueCITypeConditionParams into
 * RightOperandValue. ConditionType is fixed to IssueCIType.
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

public class CreateIssueCITypeWorkflowConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueCITypeWorkflowConditionCommand>
{
    public CreateIssueCITypeWorkflowConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override async Task<ICommandResult> Handle(CreateIssueCITypeWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // The left operand is the request's FieldName, copied as given. Only the ids list is set
        // on the params object, so any other properties it has are serialized with their default
        // values.
        var workflowCondition = new Domain.Entities.HelpDesk.Workflows.WorkflowCondition()
        {
            Name = request.Name,
            LeftOperandValue = request.FieldName,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueCITypeConditionParams
            {
                ConfigurationItemTypeIds = request.ConfigurationItemTypeIds,
            }),
            WorkflowId = request.WorkflowId,
            ConditionKind = (int)request.ConditionKind,
            ConditionType = (int)global::Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCIType,
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        var result = await Handle(workflowCondition, request, cancellationToken);

        return result;
    }
}
