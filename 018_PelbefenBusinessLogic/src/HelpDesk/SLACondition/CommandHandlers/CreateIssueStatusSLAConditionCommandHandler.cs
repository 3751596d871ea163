/*
 * Creates an SLA condition that matches issues by status. Handle builds an SLACondition with the
 * fixed left operand "IssueStatus.Id" and the requested status IDs serialized as
 * IssueStatusConditionParams. It sets the IssueStatus condition type and passes the entity to the
 * base Handle overload, which fills in the Id, DralaDexId and OrderIndex and commits.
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

public  class CreateIssueStatusSLAConditionCommandHandler : 
    CreateSLAConditionCommandHandler<CreateIssueStatusSLAConditionCommand>
{
    public CreateIssueStatusSLAConditionCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(CreateIssueStatusSLAConditionCommand request, CancellationToken cancellationToken)
    {
        var condition = new Domain.Entities.HelpDesk.SLACondition
        {
            Name = request.Name,
            ActionType = request.ActionType,
            LeftOperandValue = "IssueStatus.Id",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueStatusConditionParams 
            { 
                IssueStatusIds = request.IssueStatusIds 
            }),
            SLADefinitionId = request.SLADefinitionId,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueStatus,
        };
        return await Handle(condition, cancellationToken);

    }

}
