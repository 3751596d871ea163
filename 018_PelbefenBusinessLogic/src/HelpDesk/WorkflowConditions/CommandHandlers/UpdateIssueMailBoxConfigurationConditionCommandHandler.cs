/*
 * Turns a mailbox-configuration condition update command into a WorkflowCondition entity and
 * passes it to the shared update logic of the generic base handler. The selected mailbox
 * configuration ids are stored as JSON in RightOperandValue, wrapped in
 * IssueMailBoxConfigurationConditionParams, so the stored shape has to match whatever reads those
 * params back.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers
{
    using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;
    public class UpdateIssueMailBoxConfigurationConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateIssueMailBoxConfigurationWorkflowConditionCommand>
    {
        public UpdateIssueMailBoxConfigurationConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }


        /// <summary>
        /// No left operand is assigned, so this condition is described only by its operator, the
        /// serialized id list and the expected-result settings.
        /// </summary>
        public override async Task<ICommandResult> Handle(UpdateIssueMailBoxConfigurationWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            var workflowCondition = new WorkflowCondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueMailBoxConfigurationConditionParams()
                {
                    MailBoxConfigurationIds = request.MailBoxConfigurationIds
                }),
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled
            };



            // The base overload receives both the built entity and the original request, and its
            // result is returned as is.
            return await Handle(workflowCondition, request, cancellationToken);
        }
    }
}
