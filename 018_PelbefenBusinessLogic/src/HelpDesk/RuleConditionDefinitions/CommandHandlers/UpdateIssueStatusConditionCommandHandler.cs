/*
 * Updates an issue-status condition by serializing the chosen status ids into the right operand.
 * The model is handed to the inherited Handle overload.
 */
using AutoMapper;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.Web.DTO.Common.Commands;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;

public class UpdateIssueStatusConditionCommandHandler(DAOContext context, IMapper mapper) :
    UpdateConditionCommandHandler<UpdateIssueStatusConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(UpdateIssueStatusConditionCommand request,
        CancellationToken cancellationToken)
    {
        // No LeftOperandValue is set, unlike the field-based handlers. Only Id, Name, Operator and
        // the status id JSON go into the model, so the left operand keeps its default.
        var model = new RuleConditionDefinition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueStatusConditionParams
            {
                IssueStatusIds = request.IssueStatusIds
            })
        };

        return await Handle(model, cancellationToken);
    }
}
