/*
 * Updates a dictionary-based relation condition. It first looks up the attribute named by
 * LeftOperandAttributeId. If that attribute is dictionary-typed, the incoming dictionary value ids
 * are replaced by their stored texts. The translated list is written back onto the request and
 * serialized as DictionaryConditionParams into RightOperandValue. The finished model, including
 * RuleId, goes to the inherited Handle overload.
 */
using AutoMapper;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.Web.DTO.Common.Commands;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;

public class UpdateIssueRelationDictionaryRuleConditionCommandHandler(DAOContext context, IMapper mapper) :
    UpdateConditionCommandHandler<UpdateIssueRelationDictionaryConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(UpdateIssueRelationDictionaryConditionCommand request,
        CancellationToken cancellationToken)
    {
        // LeftOperandAttributeId must be set, because a null id makes .Value throw. An id with no
        // matching row leaves attributeDefinition null, so the DataType check below then throws.
        var attributeDefinition = (await _context.AttributeDefinitionDAORepository.GetAsync(
            request.LeftOperandAttributeId!.Value)).Data!.FirstOrDefault()!;
        if (attributeDefinition.DataType == AttributeDataType.DictionaryValue)
        {
            var dictionaryValues = (await _context.DictionaryDefinitionRepository.GetAsync(
                attributeDefinition.DictionaryDefinitionId!.Value,
                new DataQuery()
                {
                    With = new List<string>()
                    {
                        "Values"
                    }
                })).Data!.FirstOrDefault()!.Values;
            // Keeps the dictionary entries whose Id, as a string, equals one of the requested
            // strings. For example, requested ["3","7"] against entries 3 Red, 5 Blue and 7 Green
            // keeps Red and Green, in dictionary order. Unknown ids are dropped.
            var filteredValues = dictionaryValues.Where(v => request.DictionaryValues.Any(d => d == v.Id.ToString()));
            // ToList runs the query before the assignment completes, so the filter still reads the
            // original id list and not the list it is replacing.
            request.DictionaryValues = filteredValues.Select(v => v.Value).ToList();
        }

        // For an attribute that is not dictionary-typed, DictionaryValues reach this point exactly
        // as the command sent them.
        var model = new RuleConditionDefinition
        {
            Id = request.Id,
            Name = request.Name,
            LeftOperandValue = request.FieldName,
            LeftOperandAttributeId = request.LeftOperandAttributeId,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new DictionaryConditionParams()
            {
                DictionaryValues = request.DictionaryValues
            }),
            RuleId = request.RuleId
        };

        return await Handle(model, cancellationToken);
    }
}
