/*
 * Creates a workflow condition that checks whether a document-to-person relation exists for an
 * issue. It builds a new WorkflowCondition from the command and hands it to the inherited Handle
 * overload of CreateWorkflowConditionCommandHandler. Unlike the list-based handlers, the
 * parameters go into the left operand: PersonAssignToIssueInContext and DocumentTypeId are
 * serialized as ExistsDocumentToPersonRelationConditionParams JSON. The right operand holds only
 * the expected value.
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

public class CreateExistsDocumentToPersonRelationConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateExistsDocumentToPersonRelationWorkflowConditionCommand>
{
    public CreateExistsDocumentToPersonRelationConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override async Task<ICommandResult> Handle(CreateExistsDocumentToPersonRelationWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // Operator is fixed to "IS" rather than taken from the request. RightOperandValue
        // serializes an anonymous object, so its JSON has exactly one property, ResultValue, which
        // holds the request's ResultValue. ConditionType is fixed to
        // IssueExistsDocumentToPersonRelation.
        var workflowCondition = new Domain.Entities.HelpDesk.Workflows.WorkflowCondition()
        {
            Name = request.Name,
            LeftOperandValue = JsonConvert.SerializeObject(new ExistsDocumentToPersonRelationConditionParams { PersonAssignToIssueInContext = request.PersonAssignToIssueInContext, DocumentTypeId = request.DocumentTypeId }),
            Operator = "IS",
            RightOperandValue = JsonConvert.SerializeObject(new { ResultValue = request.ResultValue }),
            WorkflowId = request.WorkflowId,
            ConditionKind = (int)request.ConditionKind,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueExistsDocumentToPersonRelation,
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        var result = await Handle(workflowCondition, request, cancellationToken);

        return result;
    }
}
