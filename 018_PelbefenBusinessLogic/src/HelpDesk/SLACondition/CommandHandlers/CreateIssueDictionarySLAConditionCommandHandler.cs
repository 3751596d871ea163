/*
 * Builds a dictionary-attribute SLA condition. It loads the attribute definition named by
 * LeftOperandAttributeId. When that attribute holds dictionary values, it replaces the request's
 * selected ids with the matching value texts. The left operand is the attribute name followed by
 * "(Dictionary)". The right operand is JSON holding the resulting list. The finished entity goes
 * to the inherited Handle overload, whose result is returned.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.SLACondition.CommandHandlers
{
    public class CreateIssueDictionarySLAConditionCommandHandler : CreateSLAConditionCommandHandler<CreateIssueDictionarySLAConditionCommand>
    {
        public CreateIssueDictionarySLAConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateIssueDictionarySLAConditionCommand request, CancellationToken cancellationToken)
        {
            // LeftOperandAttributeId must have a value, and the lookup must find a definition,
            // because its DataType and Name are read below.
            var operandAttribute = (await _context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId.Value)).Data.FirstOrDefault();
            if (operandAttribute.DataType == Pelbefen.Shared.AttributeDataType.DictionaryValue)
            {
                // The query asks for "Values" to be loaded with the definition, because the
                // mapping below reads dictionaryDefinition.Values. For DictionaryValue attributes,
                // DictionaryDefinitionId must have a value.
                var dictionaryDefinition = (await _context.DictionaryDefinitionRepository.GetAsync(operandAttribute.DictionaryDefinitionId.Value,
                     new Pelbefen.Utilities.DataQueries.DataQuery { With = new List<string> { "Values" } })).Data.FirstOrDefault();
                //Mapping values
                request.DictionaryValues = dictionaryDefinition.Values.Where(v => request.DictionaryValues.Any(d => d == v.Id.ToString())).Select(v => v.Value).ToList();
            }
            // For any other data type, request.DictionaryValues is stored as it came in. When the
            // mapping ran, it overwrote the request object itself, so the id-to-text conversion
            // happens at most once per request. Example: the request holds ["5","7"] and the
            // dictionary holds Id 5 "High", Id 7 "Low" and Id 9 "Mid". The result is
            // ["High","Low"], listed in the dictionary's order. Ids with no match are dropped, and
            // a repeated id yields its text only once.
            var condition = new Pelbefen.Domain.Entities.HelpDesk.SLACondition
            {
                Name = request.Name,
                ActionType = request.ActionType,
                LeftOperandValue = $"{operandAttribute.Name}(Dictionary)",
                LeftOperandAttributeId = request.LeftOperandAttributeId,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new DictionaryConditionParams
                {
                    DictionaryValues = request.DictionaryValues
                }),                
                SLADefinitionId = request.SLADefinitionId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.SLAConditionType.IssueDictionary
            };

            return await Handle(condition, cancellationToken);
        }
    }
}
