/*
 * Updates an SLA remaining-time condition by copying the field name and operator and storing the
 * threshold as JSON. The model is handed to the inherited Handle overload.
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
    UpdateIssueSLATimeConditionCommandHandler(DAOContext context, IMapper mapper) : UpdateConditionCommandHandler<UpdateIssueSLARemainingTimeConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(UpdateIssueSLARemainingTimeConditionCommand request,
        CancellationToken cancellationToken)
    {
        var model = new RuleConditionDefinition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            LeftOperandValue = request.FieldName,
            RightOperandValue = JsonConvert.SerializeObject(new SLARemainingTimeConditionParams()
            {
                ThresholdValue = request.ThresholdValue
            })
        };

        return await Handle(model, cancellationToken);
    }
}
