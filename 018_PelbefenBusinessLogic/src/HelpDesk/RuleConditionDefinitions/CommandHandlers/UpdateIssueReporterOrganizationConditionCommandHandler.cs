/*
 * Maps an organization-list condition update onto a RuleConditionDefinition and stores the
 * organization ids as JSON in the right operand. The model is then handed to the inherited Handle
 * overload.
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
    UpdateIssueReporterOrganizationConditionCommandHandler(DAOContext context, IMapper mapper) : UpdateConditionCommandHandler<UpdateIssueReporterOrganizationConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(UpdateIssueReporterOrganizationConditionCommand request,
        CancellationToken cancellationToken)
    {
        // No attribute lookup happens here, unlike the attribute-based handlers. FieldName and
        // Operator are copied as sent, and RuleId and LeftOperandAttributeId stay at their
        // defaults.
        var model = new RuleConditionDefinition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            LeftOperandValue = request.FieldName,
            RightOperandValue = JsonConvert.SerializeObject(new IssueReporterOrganizationConditionParams
            {
                OrganizationIds = request.OrganizationIds,
            })
        };

        return await Handle(model, cancellationToken);
    }
}
