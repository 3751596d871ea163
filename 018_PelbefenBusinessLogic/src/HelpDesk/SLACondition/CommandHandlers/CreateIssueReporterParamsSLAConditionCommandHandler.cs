/*
 * Creates an SLA condition on a reporter field named by the caller. Handle puts request.FieldName
 * straight into the left operand and serializes the requested values into
 * IssueReporterParamsConditionParams as the right operand. It tags the row with the
 * IssueReporterParams condition type, and the base Handle overload then assigns the Id, DralaDexId
 * and OrderIndex and commits.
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

public  class CreateIssueReporterParamsSLAConditionCommandHandler : 
    CreateSLAConditionCommandHandler<CreateIssueReporterParamsSLAConditionCommand>
{
    public CreateIssueReporterParamsSLAConditionCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(CreateIssueReporterParamsSLAConditionCommand request, CancellationToken cancellationToken)
    {
        var condition = new Domain.Entities.HelpDesk.SLACondition
        {
            Name = request.Name,
            ActionType = request.ActionType,
            Operator = request.Operator,
            LeftOperandValue = request.FieldName,
            RightOperandValue = JsonConvert.SerializeObject(new IssueReporterParamsConditionParams 
            { 
                Values = request.Values
            }),
            SLADefinitionId = request.SLADefinitionId,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueReporterParams,
        };
        return await Handle(condition, cancellationToken);

    }

}
