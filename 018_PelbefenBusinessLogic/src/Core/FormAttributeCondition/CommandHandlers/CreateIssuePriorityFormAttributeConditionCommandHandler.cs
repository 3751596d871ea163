/*
 * Creates a form attribute condition that tests an issue's priority. Handle builds the condition
 * entity with the issue-priority type and the fixed left operand "IssuePriority.Id". It adds the
 * requested operator and the selected priority ids serialized to JSON. The entity then goes to the
 * base create handler's entity overload, whose task is returned unawaited.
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

public class CreateIssuePriorityFormAttributeConditionCommandHandler : CreateFormAttributeConditionCommandHandler<CreateIssuePriorityFormAttributeConditionCommand>
{
    public CreateIssuePriorityFormAttributeConditionCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper) { }

    public override Task<ICommandResult> Handle(CreateIssuePriorityFormAttributeConditionCommand request, CancellationToken cancellationToken)
    {
        WebDomain fac = new()
        {
            Name = request.Name,
            ConditionType = (int?)FormAttributeConditionType.IssuePriority,
            LeftOperandValue = "IssuePriority.Id",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssuePriorityConditionParams() { IssuePriorityIds = request.IssuePriorityIds }),
            FormAttributeId = request.FormAttributeId
        };

        return base.Handle(fac, cancellationToken);
    }
}
