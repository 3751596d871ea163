/*
 * Updates a dictionary-type rule condition. It loads the attribute named by
 * LeftOperandAttributeId, and when that attribute is a dictionary attribute it turns the selected
 * value ids in the request into the dictionary's value texts. The resulting list is stored as JSON
 * in RightOperandValue, and the attribute name tagged "(Dictionary)" becomes LeftOperandValue. The
 * entity then goes to the inherited Handle overload.
 */
using AutoMapper;
using Pelbefen.Utilities.DataQueries;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;

public class UpdateIssueDictionaryRuleConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssueDictionaryConditionCommand>
{
    public UpdateIssueDictionaryRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) {}

    public override async Task<ICommandResult> Handle(UpdateIssueDictionaryConditionCommand request, CancellationToken cancellationToken)
    {
        // A null LeftOperandAttributeId makes .Value throw. An unknown id leaves FirstOrDefault
        // returning null, and because the ! only silences the compiler, the member access on the
        // next line then throws.
        var operandAttribute = (await _context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId!.Value)).Data.FirstOrDefault()!;
        if (operandAttribute.DataType == AttributeDataType.DictionaryValue)
        {
            // The query asks for the "Values" relation so that dictionaryEntity.Values is filled
            // for the filter below.
            var dictionaryEntity = (await _context.DictionaryDefinitionRepository.GetAsync(operandAttribute.DictionaryDefinitionId!.Value, new DataQuery { With = ["Values"] })).Data.FirstOrDefault()!;
            // Ids are compared as strings. Example: dictionary values {3 "High", 7 "Low"} and
            // request ["7","9"] give ["Low"]. Unmatched ids drop out, duplicate request ids yield
            // one entry, and the order follows the dictionary, not the request.
            var dictionaryValues = dictionaryEntity.Values.Where(v => request.DictionaryValues!.Any( d => d == v.Id.ToString())).Select(v => v.Value);
            // ToList runs the query before the assignment, so the filter still reads the original
            // ids. The request object itself is overwritten.
            request.DictionaryValues = dictionaryValues.ToList()!;
        }
        var dictionaryRuleCondition = new RuleConditionDefinition
        {
            Id = request.Id,
            Name = request.Name,
            LeftOperandValue = operandAttribute.Name + "(Dictionary)",
            LeftOperandAttributeId = request.LeftOperandAttributeId,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new DictionaryConditionParams
            {
                DictionaryValues = request.DictionaryValues
            }),
            RuleId = request.RuleId
        };

        return await Handle(dictionaryRuleCondition, cancellationToken);
    }
}
