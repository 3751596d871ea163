/*
 * Creates a condition on a custom issue attribute that has a dictionary of allowed values. The
 * handler first loads the attribute definition named by LeftOperandAttributeId. If that attribute
 * is dictionary-typed, it swaps the selected value ids on the command for the matching value
 * texts. The condition's left operand is the attribute name tagged "(Dictionary)". The right
 * operand is the final DictionaryValues list as JSON.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers;
using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;

public class CreateIssueDictionaryRuleConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueDictionaryWorkflowConditionCommand>
{
    public CreateIssueDictionaryRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(CreateIssueDictionaryWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // LeftOperandAttributeId must be set. The null-forgiving operator only quiets the
        // compiler, and .Value on an empty nullable throws InvalidOperationException. The first
        // record in the repository result is taken as the attribute.
        var operandAttribute = (await _context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId!.Value)).Data.FirstOrDefault();
        // Only attributes of type DictionaryValue have their selections translated. For any other
        // data type, DictionaryValues is stored exactly as the command sent it.
        if(operandAttribute.DataType == AttributeDataType.DictionaryValue)
        {
            // The dictionary definition is loaded with its Values collection included, because the
            // filter below reads dictionary.Values.
            var dictionary = (await _context.DictionaryDefinitionRepository.GetAsync(operandAttribute.DictionaryDefinitionId!.Value, new Utilities.DataQueries.DataQuery { With = [nameof(DictionaryDefinitionEF.Values)] })).Data.FirstOrDefault();
            // Each dictionary value is kept when some request string equals its Id as text. For
            // example, request ["3","7","9"] against values {3:"High", 7:"Low"} keeps High and Low
            // and drops 9. The result follows dictionary order, and a repeated request id still
            // yields one match.
            var dictionaryValues = dictionary.Values.Where(v => request.DictionaryValues.Any(d => d == v.Id.ToString())).ToList();

            // This overwrites the command itself, so both the JSON below and the base Handle
            // overload see value texts instead of id strings.
            request.DictionaryValues = [.. dictionaryValues.Select(v => v.Value)];
        }
        
        // The left operand is the attribute's display name plus a suffix. For example, an
        // attribute named Category becomes "Category(Dictionary)".
        var model = new WorkflowCondition
        {
            Name = request.Name,                                          
            LeftOperandValue = $"{operandAttribute.Name}(Dictionary)",             
            LeftOperandAttributeId = request.LeftOperandAttributeId,              
            Operator = request.Operator,                                           
            RightOperandValue = JsonConvert.SerializeObject(new DictionaryConditionParams
            {
                DictionaryValues = request.DictionaryValues 
            }),
            WorkflowId = request.WorkflowId,
            ConditionKind = (int)request.ConditionKind,
            ConditionType = ((int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCustomDictionaryAttribute),                        
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        return await Handle(model, request, cancellationToken);
    }
}
