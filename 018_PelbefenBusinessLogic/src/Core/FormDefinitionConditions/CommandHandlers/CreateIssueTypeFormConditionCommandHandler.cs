/*
 * Creates a form definition condition keyed on issue type. The requested type ids are serialized
 * to JSON through IssueTypeConditionParams. The left operand is fixed to "IssueType.Id", and the
 * entity is saved through the base create handler.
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

public class CreateIssueTypeFormConditionCommandHandler(
    DAOContext context,
    IMapper mapper
) : CreateFormDefinitionConditionCommandHandler<CreateIssueTypeFormConditionCommand>(context, mapper)
{
    
    public override async Task<ICommandResult> Handle(
        CreateIssueTypeFormConditionCommand request,
        CancellationToken cancellationToken
    )
    {
        // ConditionType 13 is what separates type conditions from the category (0) and status (1)
        // conditions built by the sibling handlers.
        FormDefinitionCondition condition = new()
        {
            Name = request.Name,
            LeftOperandValue = "IssueType.Id",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueTypeConditionParams
            {
                IssueTypeIds = request.IssueTypeIds
            }),
            ConditionType = 13,
            FormDefinitionId = request.FormDefinitionId
        };

        // This delegates to the inherited overload that takes a FormDefinitionCondition, so saving
        // is done there and not in this class.
        return await Handle(condition, cancellationToken);
    }
}
