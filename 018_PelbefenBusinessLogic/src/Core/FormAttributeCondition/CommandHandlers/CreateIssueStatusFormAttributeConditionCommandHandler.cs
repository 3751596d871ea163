/*
 * Creates a form attribute condition that tests an issue's status. Handle builds the condition
 * entity with the issue-status type and the fixed left operand "IssueStatus.Id". It adds the
 * requested operator and the selected status ids serialized to JSON as the right operand. It then
 * returns the task from the base create handler's entity overload.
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

public class CreateIssueStatusFormAttributeConditionCommandHandler : CreateFormAttributeConditionCommandHandler<CreateIssueStatusFormAttributeConditionCommand>
{
    public CreateIssueStatusFormAttributeConditionCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper) { }

    public override Task<ICommandResult> Handle(CreateIssueStatusFormAttributeConditionCommand request, CancellationToken cancellationToken)
    {
        WebDomain fac = new()
        {
            Name = request.Name,
            ConditionType = (int?)FormAttributeConditionType.IssueStatus,
            LeftOperandValue = "IssueStatus.Id",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueStatusConditionParams() { IssueStatusIds = request.IssueStatusIds }),
            FormAttributeId = request.FormAttributeId
        };

        return base.Handle(fac, cancellationToken);
    }
}
