/*
 * Creates an SLA condition that matches issues by the reporter's organization. Handle copies the
 * name, action type, operator and SLA definition from the command. It stores the organization IDs
 * as JSON in the right operand and delegates persistence to the base Handle overload, which adds
 * the Id, DralaDexId and next OrderIndex before committing.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.HelpDesk.SLACondition.CommandHandlers;

public  class CreateIssueReporterOrganizationSLAConditionCommandHandler : 
    CreateSLAConditionCommandHandler<CreateIssueReporterOrganizationSLAConditionCommand>
{
    public CreateIssueReporterOrganizationSLAConditionCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(CreateIssueReporterOrganizationSLAConditionCommand request, CancellationToken cancellationToken)
    {
        var condition = new Domain.Entities.HelpDesk.SLACondition
        {
            Name = request.Name,
            ActionType = request.ActionType,
            Operator = request.Operator,
            LeftOperandValue = "IssueReporterOrganization.Id",
            RightOperandValue = JsonConvert.SerializeObject(new IssueReporterOrganizationConditionParams 
            { 
                OrganizationIds = request.OrganizationIds
            }),
            SLADefinitionId = request.SLADefinitionId,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueReporterOrganization,
        };
        // The base overload returns a CommandResult that carries the newly generated condition Id.
        return await Handle(condition, cancellationToken);

    }

}
