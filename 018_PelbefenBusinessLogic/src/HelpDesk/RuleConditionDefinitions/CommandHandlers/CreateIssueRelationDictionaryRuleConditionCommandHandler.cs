/*
 * Creates a condition on a custom dictionary attribute of an issue relation. It loads the
 * attribute definition named by LeftOperandAttributeId, which must be set and must exist. When
 * that attribute holds dictionary values, the incoming strings are treated as value ids and
 * replaced by the matching value texts. The result is serialized to JSON as the right operand, and
 * the command's field name becomes the left operand. The entity then goes to the inherited Handle
 * overload.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.Shared;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class CreateIssueRelationDictionaryRuleConditionCommandHandler : CreateConditionCommandHandler<CreateIssueRelationDictionaryRuleConditionCommand>
    {
        public CreateIssueRelationDictionaryRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands.CreateIssueRelationDictionaryRuleConditionCommand request, CancellationToken cancellationToken)
        {
            var attr = (await _context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId.Value)).Data.FirstOrDefault();
            if (attr.DataType == AttributeDataType.DictionaryValue)
            {
                // Loads the dictionary with its Values and keeps each value whose Id as text
                // equals any requested string. For example, requested "5" and "7" against values 5
                // High, 7 Low and 9 Mid keep High and Low. Unknown ids drop out, repeated ids
                // yield one entry, and the order follows the dictionary, not the request.
                var values = (await _context.DictionaryDefinitionRepository.GetAsync(attr.DictionaryDefinitionId.Value, new DataQuery()
                {
                    With = new List<string>() { nameof(DictionaryDefinitionEF.Values) }
                })).Data.FirstOrDefault().Values.Where(v => request.DictionaryValues.Any(d => d == v.Id.ToString())).ToList();
                // Overwrites the command's own list, so the request object holds texts afterwards.
                // For other data types the strings are stored unchanged.
                request.DictionaryValues = values.Select(v => v.Value).ToList();

            }

            var entity = new RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                LeftOperandAttributeId = request.LeftOperandAttributeId,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new DictionaryConditionParams()
                {
                    DictionaryValues = request.DictionaryValues
                }),
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueRelationCustomDictionaryAttribute,
            };
            return await Handle(entity, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }

    }
}
