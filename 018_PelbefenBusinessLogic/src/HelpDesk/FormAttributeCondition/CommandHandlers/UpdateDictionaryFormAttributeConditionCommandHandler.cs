/*
 * Rebuilds a dictionary-value condition from an update request and hands it, keyed by request.Id,
 * to the update base class. When the operand attribute is a dictionary attribute, the request's
 * ids are replaced by the matching value texts, just as in the create handler.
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

public class UpdateDictionaryFormAttributeConditionCommandHandler : UpdateFormAttributeConditionCommandHandler<UpdateDictionaryFormAttributeConditionCommand>
{
    public UpdateDictionaryFormAttributeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override async Task<ICommandResult> Handle(UpdateDictionaryFormAttributeConditionCommand request, CancellationToken cancellationToken)
    {
        var operandAttribute = (await _context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId.Value)).Data[0];
        // Other data types keep the request strings unchanged.
        if (operandAttribute.DataType == AttributeDataType.DictionaryValue)
        {
            // Loads the attribute's dictionary definition with its Values. DictionaryDefinitionId
            // must be set, and the lookup must return a row.
            var dictionary = (await _context.DictionaryDefinitionRepository.GetAsync(operandAttribute.DictionaryDefinitionId.Value, new Pelbefen.Utilities.DataQueries.DataQuery()
            {
                With = new List<string>() { "Values" }
            })).Data[0];
            // Entries whose Id.ToString() equals a request string survive, in dictionary order.
            // For example, ids for C and A over A→"Low", B→"Mid", C→"High" give ["Low","High"];
            // unmatched ids are dropped.
            var values = dictionary.Values.Where(v => request.DictionaryValues.Any(d => d == v.Id.ToString())).ToList();

            // Mutates the request so the serialized DictionaryConditionParams below carries texts.
            request.DictionaryValues = values.Select(v => v.Value).ToList();
        }
        var condition = new Domain.Entities.Forms.FormAttributeCondition()
        {
            Id = request.Id,
            Name = request.Name,
            LeftOperandAttributeId = request.LeftOperandAttributeId,
            LeftOperandValue = operandAttribute.Name + "(Dictionary)",
            Operator = request.Operator,
            RightOperandValue = Newtonsoft.Json.JsonConvert.SerializeObject(new DictionaryConditionParams() { DictionaryValues = request.DictionaryValues }),
            FormAttributeId = request.FormAttributeId
        };
        return await Handle(condition, cancellationToken);
    }
}
