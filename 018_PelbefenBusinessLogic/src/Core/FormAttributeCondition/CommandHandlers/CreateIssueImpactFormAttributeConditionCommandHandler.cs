/*
 * Creates a form attribute condition that tests an issue's impact. Handle builds the condition
 * entity with the issue-impact type and the fixed left operand "IssueImpact.Id". It adds the
 * requested operator and the selected impact ids serialized to JSON as the right operand. The
 * result comes from the base create handler's entity overload, whose task is returned as is.
 */
using Pelbefen.Shared;
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.HelpDesk.FormAttributeCondition.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;
using WebDomain = Pelbefen.Domain.Entities.Forms.FormAttributeCondition;

namespace Pelbefen.BusinessLogic.Core.FormAttributeCondition.CommandHandlers;

public class CreateIssueImpactFormAttributeConditionCommandHandler : CreateFormAttributeConditionCommandHandler<CreateIssueImpactFormAttributeConditionCommand>
{
    public CreateIssueImpactFormAttributeConditionCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper) { }

    public override Task<ICommandResult> Handle(CreateIssueImpactFormAttributeConditionCommand request, CancellationToken cancellationToken)
    {
        WebDomain fac = new()
        {
            Name = request.Name,
            ConditionType = (int?)FormAttributeConditionType.IssueImpact,
            LeftOperandValue = "IssueImpact.Id",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueImpactConditionParams() { IssueImpactIds = request.IssueImpactIds }),
            FormAttributeId = request.FormAttributeId
        };

        return base.Handle(fac, cancellationToken);
    }
}
