/*
 * Creates an SLA condition on a dictionary-typed attribute of the issue reporter's organization.
 * Handle first loads the attribute definition named by LeftOperandAttributeId. If that attribute
 * holds dictionary values, it swaps the requested value IDs for what the dictionary repository
 * returns. It then builds an SLACondition whose right operand is a JSON DictionaryConditionParams
 * and passes it to the base Handle overload, which sets the Id, DralaDexId and OrderIndex and
 * commits.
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
using Pelbefen.Shared;
using System.Linq;

namespace Pelbefen.BusinessLogic.HelpDesk.SLACondition.CommandHandlers;

public class CreateIssueReporterOrganizationDictionarySLAConditionCommandHandler : 
    CreateSLAConditionCommandHandler<CreateIssueReporterOrganizationDictionarySLAConditionCommand>
{
    public CreateIssueReporterOrganizationDictionarySLAConditionCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(CreateIssueReporterOrganizationDictionarySLAConditionCommand request, CancellationToken cancellationToken)
    {
        // LeftOperandAttributeId must have a value, because .Value on an empty nullable throws
        // InvalidOperationException before any lookup runs.
        var operandAttributeResult = await _context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId.Value);
        var operandAttribute = operandAttributeResult.Data.FirstOrDefault();
        
        // If the attribute is a dictionary, convert value IDs to values before storing
        if (operandAttribute.DataType == AttributeDataType.DictionaryValue)
        {
            // Each submitted string must parse as a Guid, or new Guid(string) throws
            // FormatException. The list from GetValues replaces request.DictionaryValues, so the
            // JSON built below holds those results rather than the submitted ID strings.
            var dictionaryValues = await _context.DictionaryValueRepository.GetValues(
                request.DictionaryValues.Select(x => new System.Guid(x)).ToList());
            request.DictionaryValues = dictionaryValues;
        }
        
        var condition = new Domain.Entities.HelpDesk.SLACondition
        {
            Name = request.Name,
            LeftOperandValue = operandAttribute.Name + "(Dictionary)",
            LeftOperandAttributeId = request.LeftOperandAttributeId,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new DictionaryConditionParams 
            { 
                DictionaryValues = request.DictionaryValues 
            }),
            SLADefinitionId = request.SLADefinitionId,
            ActionType = request.ActionType,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueReporterOrganizationDictionaryAttribute,
        };
        return await Handle(condition, cancellationToken);

    }

}
