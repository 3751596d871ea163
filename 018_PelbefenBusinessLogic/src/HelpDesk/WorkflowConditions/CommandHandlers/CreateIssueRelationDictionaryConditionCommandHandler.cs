/*
 * Creates a workflow condition on a custom dictionary attribute of an issue relation. When the
 * referenced attribute definition has the dictionary data type, the request's value ids are first
 * replaced by the value texts from that dictionary, so the JSON right operand stores texts rather
 * than ids. The attribute id is kept on the entity beside the field name. The finished entity then
 * goes to the base handler's Handle overload.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers
{
    using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;
    public class CreateIssueRelationDictionaryConditionCommandHandler : CreateWorkflowConditionCommandHandler<CreateIssueRelationDictionaryWorkflowConditionCommand>
    {
        public CreateIssueRelationDictionaryConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateIssueRelationDictionaryWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // LeftOperandAttributeId must have a value, because the cast from a nullable Guid
            // throws InvalidOperationException otherwise. The first row of the repository result
            // is taken as the attribute definition.
            var customAttributeEntity = (await _context.AttributeDefinitionDAORepository.GetAsync((Guid)request.LeftOperandAttributeId)).Data.FirstOrDefault();
            // For attributes of any other data type, the request's DictionaryValues pass through
            // unchanged.
            if (customAttributeEntity.DataType == AttributeDataType.DictionaryValue)
            {
                // Loads the dictionary together with its Values collection. It keeps each value
                // whose Guid, written in the default lowercase hyphenated form, equals one of the
                // request strings. Ids with no match are dropped, and because the filter runs over
                // dictionary values, an id repeated in the request still yields one entry.
                var selectedDictionaryValues = ((await _context.DictionaryDefinitionRepository.GetAsync((Guid)customAttributeEntity.DictionaryDefinitionId, new Utilities.DataQueries.DataQuery { With = new List<string> { nameof(DictionaryDefinition.Values) } })).Data.FirstOrDefault()).Values.Where(v => request.DictionaryValues.Any(d => d == v.Id.ToString()));

                // Overwrites the request itself, so the base Handle later receives value texts,
                // not ids. For example, ids [a, b], where only a exists with Value "High", become
                // ["High"], ordered as in the dictionary rather than the request.
                request.DictionaryValues = selectedDictionaryValues.Select(v => v.Value).ToList();
            }
            var entity = new WorkflowCondition
            {
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                LeftOperandAttributeId = request.LeftOperandAttributeId,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new BusinessLogic.Services.HelpDesk.RuleConditions.DictionaryConditionParams
                {
                    DictionaryValues = request.DictionaryValues
                }),
                WorkflowId = request.WorkflowId,
                ConditionKind = (int)request.ConditionKind,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueRelationCustomDictionaryAttribute,
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled,
            };
            return await Handle(entity, request, cancellationToken);
        }
    }
}
