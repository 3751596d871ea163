/*
 * Maps a service-company condition update onto a WorkflowCondition and delegates to the generic
 * base handler. FieldName becomes LeftOperandValue, while the organization ids and the
 * IsNotAssigned flag are serialized together in IssueServiceCompanyConditionParams as
 * RightOperandValue.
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
    public class UpdateIssueServiceCompanyConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateIssueServiceCompanyWorkflowConditionCommand>
    {
        public UpdateIssueServiceCompanyConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }


        /// <summary>
        /// OrganizationIds and IsNotAssigned are stored side by side exactly as sent; this handler
        /// does not reconcile them or check one against the other before storing.
        /// </summary>
        public override async Task<ICommandResult> Handle(UpdateIssueServiceCompanyWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            var workflowCondition = new WorkflowCondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                LeftOperandValue = request.FieldName,
                RightOperandValue = JsonConvert.SerializeObject(new IssueServiceCompanyConditionParams()
                {
                    OrganizationIds = request.OrganizationIds,
                    IsNotAssigned = request.IsNotAssigned
                }),
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled
            };



            // The base overload receives the entity plus the untouched request, and its
            // ICommandResult is returned directly to the caller.
            return await Handle(workflowCondition, request, cancellationToken);
        }
    }
}
