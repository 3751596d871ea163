/*
 * Creates a form definition condition that compares an issue's category id with a chosen set of
 * category ids. It then saves the condition through the Handle(FormDefinitionCondition, ...)
 * overload inherited from the base create handler. The ids are stored as JSON in
 * RightOperandValue, and the left operand is the fixed path "IssueCategory.Id".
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

public class CreateIssueCategoryFormConditionCommandHandler(
    DAOContext context,
    IMapper mapper
) : CreateFormDefinitionConditionCommandHandler<CreateIssueCategoryFormConditionCommand>(context, mapper)
{
    
    public override async Task<ICommandResult> Handle(
        CreateIssueCategoryFormConditionCommand request,
        CancellationToken cancellationToken
    )
    {
        // ConditionType 0 marks this kind of condition. The sibling status and type handlers use 1
        // and 13, so these values must stay distinct.
        FormDefinitionCondition condition = new()
        {
            Name = request.Name,
            LeftOperandValue = "IssueCategory.Id",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueCategoryConditionParams
            {
                IssueCategoryIds = request.IssueCategoryIds
            }),
            ConditionType = 0,
            FormDefinitionId = request.FormDefinitionId
        };

        // This calls the inherited overload that takes the built entity, not this override,
        // because the argument is a FormDefinitionCondition.
        return await Handle(condition, cancellationToken);
    }
}
