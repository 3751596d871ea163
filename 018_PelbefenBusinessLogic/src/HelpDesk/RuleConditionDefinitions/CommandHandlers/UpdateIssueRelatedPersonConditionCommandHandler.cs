/*
 * Rebuilds a rule condition from an update command that carries person ids and a not-assigned
 * flag. It passes the result to the inherited Handle overload that takes a
 * RuleConditionDefinition. The field name and operator are copied unchanged, and only the right
 * operand is transformed, into JSON.
 */
using AutoMapper;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;

public class UpdateIssueRelatedPersonConditionCommandHandler(DAOContext context, IMapper mapper) :
    UpdateConditionCommandHandler<UpdateIssueRelatedPersonRuleConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(UpdateIssueRelatedPersonRuleConditionCommand request,
        CancellationToken cancellationToken)
    {
        // Only Id, Name, field name, operator and right operand are set here. RuleId and
        // LeftOperandAttributeId keep their default values on this model.
        var model = new RuleConditionDefinition
        {
            Id = request.Id,
            Name = request.Name,
            LeftOperandValue = request.FieldName,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueAssigneePersonsConditionParams
            {
                PersonIds = request.PersonIds,
                IsNotAssigned = request.IsNotAssigned
            })
        };

        return await Handle(model, cancellationToken);
    }
}
