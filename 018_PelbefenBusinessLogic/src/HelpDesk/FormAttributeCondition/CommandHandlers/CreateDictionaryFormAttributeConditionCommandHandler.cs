/*
 * Builds and saves a dictionary-value form-attribute condition. The operand attribute definition
 * is read first. When it is a dictionary attribute, the ids sent in the request are swapped for
 * the matching dictionary value texts before they are serialized as the right operand. The
 * finished entity goes to the base class's Handle overload for id assignment, insert and commit.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.HelpDesk.FormAttributeCondition.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Queries;
using System;

using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.FormAttributeCondition.CommandHandlers;

public class CreateDictionaryFormAttributeConditionCommandHandler : CreateFormAttributeConditionCommandHandler<CreateDictionaryFormAttributeConditionCommand>
{
    public CreateDictionaryFormAttributeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override async Task<ICommandResult> Handle(CreateDictionaryFormAttributeConditionCommand request, CancellationToken cancellationToken)
    {
        var operandAttribute = (await _context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId.Value)).Data[0];
        // For any other data type the strings in DictionaryValues are stored as sent.
        if (operandAttribute.DataType == AttributeDataType.DictionaryValue)
        {
            var dictionary = (await _context.DictionaryDefinitionRepository.GetAsync(operandAttribute.DictionaryDefinitionId.Value, new Pelbefen.Utilities.DataQueries.DataQuery()
            {
                With = new List<string>() { "Values" }
            })).Data[0];
            // Keeps the dictionary entries whose Id, as a string, equals one of the request's
            // strings. Unknown ids drop out, repeated ids add nothing, and the order follows the
            // dictionary, not the request.
            var values = dictionary.Values.Where(v => request.DictionaryValues.Any(d => d == v.Id.ToString())).ToList();

            // Overwrites the request in place. For example, ids for A and C, with A→"Low", B→"Mid"
            // and C→"High", yield ["Low","High"].
            request.DictionaryValues = values.Select(v => v.Value).ToList();
        }

        var condition = new Domain.Entities.Forms.FormAttributeCondition()
        {
            Name = request.Name,
            ConditionType = (Int32)FormAttributeConditionType.AttributeDictionaryConsistOfValues,
            LeftOperandAttributeId = request.LeftOperandAttributeId,
            LeftOperandValue = operandAttribute.Name + "(Dictionary)",
            Operator = request.Operator,
            RightOperandValue = Newtonsoft.Json.JsonConvert.SerializeObject(new DictionaryConditionParams() { DictionaryValues = request.DictionaryValues }),
            FormAttributeId = request.FormAttributeId
        };
        return await Handle(condition, cancellationToken);
    }
}
