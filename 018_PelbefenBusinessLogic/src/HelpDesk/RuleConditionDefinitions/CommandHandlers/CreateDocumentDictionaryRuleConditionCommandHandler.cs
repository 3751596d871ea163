/*
 * Turns a dictionary-based rule condition request into a stored condition entity. It loads the
 * left-operand attribute first. For a dictionary-typed attribute, it swaps the requested entry ids
 * for those entries' value texts and serializes them as the right operand. The entity then goes to
 * the base Handle overload.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class CreateDocumentDictionaryRuleConditionCommandHandler : CreateConditionCommandHandler<CreateDocumentDictionaryRuleConditionCommand>
    {
        public CreateDocumentDictionaryRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        public override async Task<ICommandResult> Handle(CreateDocumentDictionaryRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // LeftOperandAttributeId must be set, because .Value on a null id throws. An attribute
            // with that id must also exist, since the later reads use it without a check.
            var operandAttribute = (await _context
                .AttributeDefinitionDAORepository
                .GetAsync(request.LeftOperandAttributeId!.Value))
                .Data
                .FirstOrDefault()!;

            // Only dictionary-typed attributes have their ids turned into values; for any other
            // data type, DictionaryValues is serialized unchanged.
            if (operandAttribute.DataType == AttributeDataType.DictionaryValue)
            {
                var allValues = (await _context.DictionaryDefinitionRepository.GetAsync((Guid)operandAttribute.DictionaryDefinitionId!, new DataQuery() { With = ["Values"] }))
                    .Data
                    .FirstOrDefault()!
                    .Values;

                // This compares each entry's Id.ToString() with the requested strings, so unknown
                // ids drop out and the order follows the dictionary. For request ["a","x"] with
                // entries a→"High" and b→"Low", the result is ["High"].
                var selectedValues = allValues
                    .Where(v => request.DictionaryValues.Any(d => d == v.Id.ToString()));

                // This overwrites the request's own list, so the serialized params hold value
                // texts instead of ids.
                request.DictionaryValues = selectedValues
                    .Select(v => v.Value)
                    .ToList();
            }

            // An attribute named Priority gives the LeftOperandValue "Priority(Dictionary)".
            var dataModel = new RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = operandAttribute.Name + "(Dictionary)",
                LeftOperandAttributeId = request.LeftOperandAttributeId,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new DictionaryConditionParams()
                {
                    DictionaryValues = request.DictionaryValues
                }),
                RuleId = request.RuleId,
                ConditionType = 60
            };

            return await Handle(dataModel, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
