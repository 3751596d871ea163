/*
 * Updates a service-company condition. It stores the chosen organization ids and a not-assigned
 * flag as JSON in the right operand and passes the model to the inherited Handle overload.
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
    UpdateIssueServiceCompanyConditionCommandHandler(DAOContext context, IMapper mapper) :
        UpdateConditionCommandHandler<UpdateIssueServiceCompanyConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(UpdateIssueServiceCompanyConditionCommand request,
        CancellationToken cancellationToken)
    {
        var model = new RuleConditionDefinition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            LeftOperandValue = request.FieldName,
            RightOperandValue = JsonConvert.SerializeObject(new IssueServiceCompanyConditionParams
            {
                OrganizationIds = request.OrganizationIds,
                IsNotAssigned = request.IsNotAssigned
            })
        };

        return await Handle(model, cancellationToken);
    }
}
