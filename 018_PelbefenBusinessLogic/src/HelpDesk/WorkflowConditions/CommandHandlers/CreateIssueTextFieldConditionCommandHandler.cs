/*
 * Creates a workflow condition that searches an issue text field. It stores the search phrase and
 * the semicolon-separated values option as JSON in the right operand. The field name decides
 * whether the subject or the description is checked, and the entity then goes with the request to
 * the base handler's Handle overload.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers
{
    using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;
    public class CreateIssueTextFieldConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueTextFieldWorkflowConditionCommand>
    {
        public CreateIssueTextFieldConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateIssueTextFieldWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // Both text fields share the IssueSubjectConditionParams shape. A field name
            // containing "IssueSubject" (ordinal, case-sensitive) gives IssueSubject, and any
            // other name, such as one containing "IssueDescription", falls back to
            // IssueDescription. A null FieldName throws in Contains.
            var entity = new WorkflowCondition
            {
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new BusinessLogic.Services.HelpDesk.RuleConditions.IssueSubjectConditionParams
                {
                    SearchedPhrase = request.SearchedPhrase,
                    ValuesSeparatedSemicolons = request.ValuesSeparatedSemicolons,
                }),
                WorkflowId = request.WorkflowId,
                ConditionKind = (int)request.ConditionKind,
                ConditionType = request.FieldName.Contains("IssueSubject") ? (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueSubject : (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueDescription,
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled,
            };
            // Returns the result of the inherited Handle overload for this entity and request.
            return await Handle(entity, request, cancellationToken);
        }
    }
}
