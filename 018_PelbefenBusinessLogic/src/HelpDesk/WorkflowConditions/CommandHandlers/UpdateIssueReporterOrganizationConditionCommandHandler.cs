/*
 * Builds the WorkflowCondition for a reporter-organization condition update and delegates to the
 * generic base handler. request.FieldName becomes LeftOperandValue, and the organization ids are
 * serialized as IssueReporterOrganizationConditionParams into RightOperandValue. Unlike the
 * service-company handler, no IsNotAssigned flag is carried.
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
    public class UpdateIssueReporterOrganizationConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateIssueReporterOrganizationWorkflowConditionCommand>
    {
        public UpdateIssueReporterOrganizationConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }


        public override async Task<ICommandResult> Handle(UpdateIssueReporterOrganizationWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // The entity is built new from request fields alone, and nothing is read from the
            // database before the base call.
            var workflowCondition = new WorkflowCondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                LeftOperandValue = request.FieldName,
                RightOperandValue = JsonConvert.SerializeObject(new IssueReporterOrganizationConditionParams()
                {
                    OrganizationIds = request.OrganizationIds
                }),
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled

            };



            // The built entity and the original request both go to the base overload, whose result
            // is returned unchanged.
            return await Handle(workflowCondition, request, cancellationToken);
        }
    }
}
