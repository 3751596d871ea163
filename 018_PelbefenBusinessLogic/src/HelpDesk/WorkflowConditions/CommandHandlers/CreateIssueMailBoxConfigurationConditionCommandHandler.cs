/*
 * Builds an IssueMailBoxConfiguration WorkflowCondition and hands it to the shared creation path
 * in the base handler. The left operand is the fixed path "IssueMailBoxConfiguration.Id". The
 * right operand is the requested MailBoxConfigurationIds serialized inside
 * IssueMailBoxConfigurationConditionParams. The remaining fields come from the command unchanged.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers;
using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;

public class CreateIssueMailBoxConfigurationConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueMailBoxConfigurationWorkflowConditionCommand>
{
    public CreateIssueMailBoxConfigurationConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(CreateIssueMailBoxConfigurationWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // The mailbox configuration ids are written into the JSON exactly as received. No check is
        // made here that they exist.
        var model = new WorkflowCondition
        {
            Name = request.Name,
            LeftOperandValue = "IssueMailBoxConfiguration.Id",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueMailBoxConfigurationConditionParams
            {
                MailBoxConfigurationIds = request.MailBoxConfigurationIds
            }),
            WorkflowId = request.WorkflowId,
            ConditionKind = (int)request.ConditionKind,
            ConditionType = ((int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueMailBoxConfiguration),
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        // The base overload gets the entity along with the command and returns the result.
        return await Handle(model, request, cancellationToken);
    }
}
