/*
 * Creates an SLA condition that matches issues by issue type. Handle pairs the fixed left operand
 * "IssueType.Id" with the requested type IDs serialized as IssueTypeConditionParams. It marks the
 * row with the IssueType condition type, and the base Handle overload then sets the Id, DralaDexId
 * and OrderIndex and saves it.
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

public  class CreateIssueTypeSLAConditionCommandHandler : 
    CreateSLAConditionCommandHandler<CreateIssueTypeSLAConditionCommand>
{
    public CreateIssueTypeSLAConditionCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(CreateIssueTypeSLAConditionCommand request, CancellationToken cancellationToken)
    {
        var condition = new Domain.Entities.HelpDesk.SLACondition
        {
            Name = request.Name,
            ActionType = request.ActionType,
            LeftOperandValue = "IssueType.Id",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueTypeConditionParams 
            { 
                IssueTypeIds = request.IssueTypeIds 
            }),
            SLADefinitionId = request.SLADefinitionId,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueType,
        };
        // Awaiting the base overload means the command completes only after CommitAsync has
        // finished.
        return await Handle(condition, cancellationToken);

    }

}
