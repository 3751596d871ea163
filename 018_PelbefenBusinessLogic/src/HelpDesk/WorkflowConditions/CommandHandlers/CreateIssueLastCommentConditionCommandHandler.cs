/*
 * Builds an IssueLastComment WorkflowCondition and passes it to the shared base creation logic.
 * Unlike most sibling handlers, the left operand is not a fixed label: it is whatever FieldName
 * the command supplies. The right operand is JSON holding the SearchedPhrase and the
 * ValuesSeparatedSemicolons setting.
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

public class CreateIssueLastCommentConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueLastCommentWorkflowConditionCommand>
{
    public CreateIssueLastCommentConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(CreateIssueLastCommentWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // LeftOperandValue takes the caller's FieldName verbatim, so its content depends entirely
        // on the command.
        var model = new WorkflowCondition
        {
            Name = request.Name,
            LeftOperandValue = request.FieldName,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueLastCommentConditionParams
            {
                SearchedPhrase = request.SearchedPhrase,
                ValuesSeparatedSemicolons = request.ValuesSeparatedSemicolons
            }),
            WorkflowId = request.WorkflowId,
            ConditionKind = (int)request.ConditionKind,
            ConditionType = ((int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueLastComment),
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        // The entity and the command are handed together to the base overload, which supplies the
        // result.
        return await Handle(model, request, cancellationToken);
    }
}
