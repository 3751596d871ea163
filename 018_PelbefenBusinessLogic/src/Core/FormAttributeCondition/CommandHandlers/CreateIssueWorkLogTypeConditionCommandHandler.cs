/*
 * Creates a form attribute condition that tests the type of an issue work log. Handle builds the
 * condition entity with the work-log-type condition type and the fixed left operand
 * "WorkLogType.Id". It adds the requested operator and the chosen type ids serialized to JSON. It
 * then returns the task from the base create handler's entity overload.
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

public class CreateIssueWorkLogTypeConditionCommandHandler : CreateFormAttributeConditionCommandHandler<CreateIssueWorkLogTypeConditionCommand>
{
    public CreateIssueWorkLogTypeConditionCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper)
    { }

    public override Task<ICommandResult> Handle(CreateIssueWorkLogTypeConditionCommand request, CancellationToken cancellationToken)
    {
        WebDomain fac = new()
        {
            Name = request.Name,
            ConditionType = (int?)FormAttributeConditionType.IssueWorkLogType,
            LeftOperandValue = "WorkLogType.Id",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueWorkLogTypeConditionParams { WorkLogTypeIds = request.WorkLogTypeIds }),
            FormAttributeId = request.FormAttributeId
        };

        return base.Handle(fac, cancellationToken);
    }
}
