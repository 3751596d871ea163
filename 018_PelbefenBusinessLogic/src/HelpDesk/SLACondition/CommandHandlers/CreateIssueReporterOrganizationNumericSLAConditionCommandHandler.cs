/*
 * Creates an SLA condition that compares a numeric attribute of the issue reporter's organization
 * against a threshold. Handle loads the attribute definition named by LeftOperandAttributeId and
 * uses its name for the left operand. It stores the threshold as JSON NumericConditionParams, and
 * the base Handle overload then assigns identity and order and saves the row.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using System.Linq;

namespace Pelbefen.BusinessLogic.HelpDesk.SLACondition.CommandHandlers;

public  class CreateIssueReporterOrganizationNumericSLAConditionCommandHandler : 
    CreateSLAConditionCommandHandler<CreateIssueReporterOrganizationNumericSLAConditionCommand>
{
    public CreateIssueReporterOrganizationNumericSLAConditionCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(CreateIssueReporterOrganizationNumericSLAConditionCommand request, CancellationToken cancellationToken)
    {
        // Calling .Value requires LeftOperandAttributeId to be set; an empty nullable throws
        // InvalidOperationException here.
        var operandAttributeResult = await _context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId.Value);
        var operandAttribute = operandAttributeResult.Data.FirstOrDefault();
        
        var condition = new Domain.Entities.HelpDesk.SLACondition
        {
            Name = request.Name,
            LeftOperandValue = operandAttribute.Name + "(Numeric)",
            LeftOperandAttributeId = request.LeftOperandAttributeId,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new NumericConditionParams 
            { 
                ThresholdValue = request.ThresholdValue
            }),
            SLADefinitionId = request.SLADefinitionId,
            ActionType = request.ActionType,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueReporterOrganizationNumericAttribute,
        };
        // The call resolves to the base class overload that takes an SLACondition, not to this
        // override.
        return await Handle(condition, cancellationToken);

    }

}
