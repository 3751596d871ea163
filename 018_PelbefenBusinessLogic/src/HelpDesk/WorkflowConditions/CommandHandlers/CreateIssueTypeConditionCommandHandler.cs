/*
 * Builds a new issue-type workflow condition from its create command and hands it to the shared
 * create path. Handle copies the request's name, operator, workflow, kind and result settings onto
 * a fresh WorkflowCondition. It packs the selected issue-type ids into RightOperandValue as JSON.
 * The base Handle then stores the entity and returns its new Id.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers
{
    using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;
    public class CreateIssueTypeConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueTypeWorkflowConditionCommand>
    {
        public CreateIssueTypeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateIssueTypeWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // LeftOperandValue and ConditionType are fixed for this handler. ConditionKind and
            // ConditionType are saved as ints, so renumbering those enums changes what stored rows
            // mean.
            var condition = new WorkflowCondition()
            {
                Name = request.Name,
                LeftOperandValue = "IssueType.Id",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueTypeConditionParams() { IssueTypeIds = request.IssueTypeIds }),
                WorkflowId = request.WorkflowId,
                ConditionKind = (int)request.ConditionKind,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueType,
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled,
            };

            // Id and DralaDexId are not set here because the base Handle assigns both before
            // saving.
            return await Handle(condition, request, cancellationToken);
        }
    }
}
