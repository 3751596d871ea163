/*
 * Turns a reporter-parameters condition update into a RuleConditionDefinition whose right operand
 * is the JSON of the requested Values. The model is passed to the inherited Handle overload, with
 * no lookup or validation first.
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

public class
    UpdateIssueReporterParamsConditionCommandHandler(DAOContext context, IMapper mapper) :
        UpdateConditionCommandHandler<UpdateIssueReporterParamsConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(UpdateIssueReporterParamsConditionCommand request,
        CancellationToken cancellationToken)
    {
        var model = new RuleConditionDefinition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            LeftOperandValue = request.FieldName,
            RightOperandValue = JsonConvert.SerializeObject(new IssueReporterParamsConditionParams
            {
                Values = request.Values
            })
        };

        return await Handle(model, cancellationToken);
    }
}
