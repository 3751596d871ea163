/*
 * Updates a dictionary condition on a reporter organization attribute. It loads the attribute for
 * LeftOperandAttributeId. When that attribute is dictionary-typed, the requested value ids are
 * swapped for the matching dictionary value texts. It builds the left operand from the attribute
 * name with a "(Dictionary)" suffix and serializes the values as DictionaryConditionParams. The
 * model goes to the inherited Handle overload.
 */
using AutoMapper;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;

public class
    UpdateIssueReporterOrganizationDictionaryConditionCommandHandler(DAOContext context, IMapper mapper) : UpdateConditionCommandHandler<UpdateIssueReporterOrganizationDictionaryConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(UpdateIssueReporterOrganizationDictionaryConditionCommand request,
        CancellationToken cancellationToken)
    {
        // The attribute is fetched first because both the dictionary translation and the left
        // operand text depend on it. A null LeftOperandAttributeId throws on .Value.
        var getAttrsResult = await _context.AttributeDefinitionDAORepository.GetAsync(
            request.LeftOperandAttributeId!.Value);
        var operandAttribute = getAttrsResult.Data!.FirstOrDefault()!;
        // Only dictionary-typed attributes have their values translated. For any other type,
        // DictionaryValues are saved exactly as received.
        if (operandAttribute.DataType == AttributeDataType.DictionaryValue)
        {
            var dictionaryValues = (await _context.DictionaryDefinitionRepository.GetAsync(
                operandAttribute.DictionaryDefinitionId!.Value,
                new DataQuery()
                {
                    With = new List<string>()
                    {
                        "Values"
                    }
                })).Data!.FirstOrDefault()!.Values;
            // Matching is ordinal string equality against Id.ToString(), so "3" matches entry 3
            // but "03" does not. For example, ids ["7","3"] over entries 3 Red and 7 Green give
            // ["Red","Green"], following dictionary order.
            var filteredValues = dictionaryValues.Where(v => request.DictionaryValues.Any(d => d == v.Id.ToString()));
            // ToList evaluates the filter before the reassignment, so the lambda still sees the
            // incoming id list.
            request.DictionaryValues = filteredValues.Select(v => v.Value).ToList();
        }


        var model = new RuleConditionDefinition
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

        return await Handle(model, cancellationToken);
    }
}
