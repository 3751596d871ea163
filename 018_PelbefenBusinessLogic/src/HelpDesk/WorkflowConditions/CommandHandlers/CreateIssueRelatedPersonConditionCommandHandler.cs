/*
 * Creates a workflow condition that matches issues by a related person, packing the selected
 * person ids and a not-assigned flag as JSON into the right operand. Which person role is checked
 * comes from the field name: GetConditionType maps it to author, reporter or assignee before the
 * entity goes to the base handler's Handle overload.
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
    public class CreateIssueRelatedPersonConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueRelatedPersonWorkflowConditionCommand>
    {
        public CreateIssueRelatedPersonConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateIssueRelatedPersonWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // IsNotAssigned is serialized beside PersonIds in the same JSON object, so one stored
            // condition carries both the id list and the flag.
            var entity = new WorkflowCondition
            {
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new BusinessLogic.Services.HelpDesk.RuleConditions.IssueAssigneePersonsConditionParams
                {
                    PersonIds = request.PersonIds,
                    IsNotAssigned = request.IsNotAssigned
                }),
                WorkflowId = request.WorkflowId,
                ConditionKind = (int)request.ConditionKind,
                ConditionType = GetConditionType(request.FieldName),
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled,
            };
            // The built entity and the untouched request go to the inherited Handle overload,
            // whose result is returned.
            return await Handle(entity, request, cancellationToken);
        }

        /// <summary>
        /// Runs ordinal, case-sensitive substring tests in a fixed order. A name containing
        /// "IssueAuthor" yields IssueAuthor even if it also contains "IssueReporter". Any name
        /// matching neither, for example "Assignee.Id", falls back to IssueAssignee. A null
        /// fieldName throws NullReferenceException at the first Contains.
        /// </summary>
        private int GetConditionType(string fieldName)
        {
            if (fieldName.Contains("IssueAuthor"))
            {
                return (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAuthor;
            }

            if (fieldName.Contains("IssueReporter"))
            {
                return (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueReporter;
            }

            return (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAssignee;
        }
    }
}
