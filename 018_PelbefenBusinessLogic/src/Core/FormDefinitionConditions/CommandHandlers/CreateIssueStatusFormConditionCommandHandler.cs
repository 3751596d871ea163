/*
 * Creates a form definition condition that matches on issue status. It then saves the condition
 * through the base create handler's entity overload. The chosen status ids are wrapped in
 * IssueStatusConditionParams and serialized to JSON as the right operand. The left operand is the
 * fixed path "IssueStatus.Id".
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition.Commands;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Core.FormDefinitionConditions.CommandHandlers;

public class CreateIssueStatusFormConditionCommandHandler(
    DAOContext context,
    IMapper mapper
) : CreateFormDefinitionConditionCommandHandler<CreateIssueStatusFormConditionCommand>(context, mapper)
{
    
    public override async Task<ICommandResult> Handle(
        CreateIssueStatusFormConditionCommand request,
        CancellationToken cancellationToken
    )
    {
        // ConditionType 1 identifies status conditions. It differs from the 0 that the category
        // handler uses and the 13 that the type handler uses.
        FormDefinitionCondition condition = new()
        {
            Name = request.Name,
            LeftOperandValue = "IssueStatus.Id",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueStatusConditionParams
            {
                IssueStatusIds = request.IssueStatusIds
            }),
            ConditionType = 1,
            FormDefinitionId = request.FormDefinitionId
        };

        // The condition built above goes to the base handler's entity overload, and whatever
        // result it gives is returned unchanged.
        return await Handle(condition, cancellationToken);
    }
}
