/*
 * Updates a document condition on a dictionary attribute. It looks up the attribute given by
 * LeftOperandAttributeId, and when that attribute is dictionary-typed it replaces the incoming
 * value ids with the dictionary's value texts. It then builds the condition and passes it to
 * UpdateConditionCommandHandler.Handle.
 */
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;
using Nito.AsyncEx;
using AutoMapper;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class
        UpdateDocumentDictionaryConditionCommandHandler : UpdateConditionCommandHandler<UpdateDocumentDictionaryConditionCommand>

    {
        public UpdateDocumentDictionaryConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdateDocumentDictionaryConditionCommand request,
            CancellationToken cancellationToken)
        {



            //try to update dictionary to be not ID, but full key
            var attributeAccessResult =
                   await _context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId.Value);

            //if id is passed then try to fetch the dictionary from DB and get it's full key
            var operandAttribute = attributeAccessResult.Data.FirstOrDefault();
            // Only dictionary-valued attributes are translated; for any other data type the
            // request values pass through unchanged.
            if (operandAttribute.DataType == AttributeDataType.DictionaryValue)
            {
                var dictionaryWithValues = (await _context.DictionaryDefinitionRepository.GetAsync(operandAttribute.DictionaryDefinitionId.Value, new DataQuery { With = new List<string>() { nameof(DictionaryDefinitionEF.Values) } })).Data.FirstOrDefault().Values;

                // Each request string is compared with the value's Id rendered by ToString. For
                // example, a request of "3" and "7" against values 3/High, 7/Low and 9/Mid keeps
                // High and Low. Unmatched ids are dropped, and the result follows dictionary
                // order, not request order.
                var choosenDictionaryValuesForConditions = dictionaryWithValues.Where(v => request.DictionaryValues.Any(d => d == v.Id.ToString()));

                // This overwrites the request object itself, so from here on it holds value texts
                // instead of ids.
                request.DictionaryValues = choosenDictionaryValuesForConditions.Select(v => v.Value).ToList();
            }

            // The left operand is the attribute name plus the suffix (Dictionary), for example
            // Priority(Dictionary). LeftOperandAttributeId is set here, so the base stores this
            // attribute id instead of clearing it.
            var useCaseResult = new RuleConditionDefinition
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
                RuleId = request.RuleId,
            };

            return await Handle(useCaseResult, cancellationToken);

        }
    }
}
