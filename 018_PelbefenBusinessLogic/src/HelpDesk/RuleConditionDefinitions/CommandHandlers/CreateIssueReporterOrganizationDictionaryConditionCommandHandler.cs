/*
 * Creates a condition on an attribute of the reporter's organization. The attribute named by
 * LeftOperandAttributeId is loaded first. If it is a dictionary attribute, the command's ID
 * strings are replaced by the matching dictionary values before the definition is built. The left
 * operand is the attribute name with a "(Dictionary)" suffix, the values are stored as JSON, and
 * the definition goes with its parent link to the inherited Handle overload.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class CreateIssueReporterOrganizationDictionaryConditionCommandHandler : CreateConditionCommandHandler<CreateIssueReporterOrganizationDictionaryRuleConditionCommand>
    {
        public CreateIssueReporterOrganizationDictionaryConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateIssueReporterOrganizationDictionaryRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // LeftOperandAttributeId is cast from a nullable Guid, so it must be set. The lookup
            // must also find the attribute, because operandAttribute is read below without a null
            // check. For any other data type, DictionaryValues is stored exactly as the command
            // sent it.
            var operandAttribute = (await _context.AttributeDefinitionDAORepository.GetAsync((Guid)request.LeftOperandAttributeId)).Data.FirstOrDefault();

            // Ako je izabran attribut tipa dictionary, svi se stringovi id-jeva od dictionary pretvaraju u njegovo value. Njih se pamti u bazi.
            // Izmene dictionary-ja ce se na taj nacin sacuvati.
            if (operandAttribute.DataType == AttributeDataType.DictionaryValue)
            {
                // Loads the dictionary with its Values included, then keeps those whose Id, as a
                // string, equals a requested string by ordinal, case-sensitive comparison.
                // Example: a request of ["a","c"] against a=High, b=Low, c=Mid yields High, Mid,
                // in the dictionary's own order. Unknown IDs are dropped silently.
                var dictionaryValues = (await _context.DictionaryDefinitionRepository.GetAsync((Guid)operandAttribute.DictionaryDefinitionId,
                    new DataQuery
                    {
                        With = new List<string> { nameof(DictionaryDefinitionEF.Values) }
                    })).Data.FirstOrDefault().Values.Where(v => request.DictionaryValues.Any(d => d == v.Id.ToString()));

                // The command's own list is overwritten, so after this call the caller's request
                // object holds values, not IDs.
                request.DictionaryValues = dictionaryValues.Select(v => v.Value).ToList();
            }

            // An attribute named "Region" gives the left operand "Region(Dictionary)". The
            // attribute ID is stored as well.
            var source = new RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = $"{operandAttribute.Name}(Dictionary)",
                LeftOperandAttributeId = request.LeftOperandAttributeId,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new DictionaryConditionParams
                {
                    DictionaryValues = request.DictionaryValues
                }),
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueReporterOrganizationDictionaryAttribute
            };

            return await Handle(source, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
