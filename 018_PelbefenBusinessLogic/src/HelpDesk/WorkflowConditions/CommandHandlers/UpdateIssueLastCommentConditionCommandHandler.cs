/*
 * Builds a WorkflowCondition for a last comment condition and passes it, with the request, to the
 * base Handle. The compared field is the request's FieldName. The right operand is JSON holding
 * both SearchedPhrase and ValuesSeparatedSemicolons, so whatever interprets the condition later
 * receives both.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers;
using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;

public class UpdateIssueLastCommentConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateIssueLastCommentWorkflowConditionCommand>
{
    public UpdateIssueLastCommentConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(UpdateIssueLastCommentWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // SearchedPhrase and ValuesSeparatedSemicolons are copied as received; nothing here splits
        // the text on semicolons or checks it. The operator also comes straight from the request.
        var workflowCondition = new WorkflowCondition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            LeftOperandValue = request.FieldName,
            RightOperandValue = JsonConvert.SerializeObject(new IssueLastCommentConditionParams
            {
                SearchedPhrase = request.SearchedPhrase,
                ValuesSeparatedSemicolons = request.ValuesSeparatedSemicolons
            }),
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        // This returns the base handler's result for the built entity and the unchanged request.
        return await base.Handle(workflowCondition, request, cancellationToken);
    }
}
