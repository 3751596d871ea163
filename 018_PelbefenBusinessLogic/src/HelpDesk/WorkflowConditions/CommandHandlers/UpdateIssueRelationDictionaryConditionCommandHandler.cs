/*
 * Updates a dictionary-based condition. When the left-operand attribute is a dictionary attribute,
 * it first turns the selected dictionary entry ids into their stored values. The attribute
 * definition is fetched by id, and for DictionaryValue attributes the dictionary definition is
 * loaded together with its Values. The ids in request.DictionaryValues can then be swapped for
 * value text. The converted list is written back into the request and serialized into
 * RightOperandValue. Both the entity and the altered request go to the base handler.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers
{
    using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;
    public class UpdateIssueRelationDictionaryConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateIssueRelationDictionaryWorkflowConditionCommand>
    {
        public UpdateIssueRelationDictionaryConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        public override async Task<ICommandResult> Handle(UpdateIssueRelationDictionaryWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            
            var attribute = (await _context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId.Value)).Data.FirstOrDefault();


            // For any other data type, request.DictionaryValues is stored exactly as received,
            // with no conversion.
            if (attribute.DataType == Shared.AttributeDataType.DictionaryValue)
            {
                // A value is kept when its Id, as a string, equals some request entry. Result
                // order therefore follows the dictionary's Values, unknown ids drop out and
                // repeated ids add nothing. For example, requested ["9","5"] against values 5
                // "High", 9 "Low" and 12 "Medium", listed in that order, gives ["High","Low"].
                var valueEF = (await _context.DictionaryDefinitionRepository.GetAsync(
                    attribute.DictionaryDefinitionId.Value, new DataQuery()
                    {
                        With = new List<string>()
                        {
                            nameof(DictionaryDefinition.Values),
                        }

                    })).Data.FirstOrDefault().Values.Where(v => request.DictionaryValues.Any(d=>d == v.Id.ToString()));

                // Because the request itself is overwritten, the base handler also sees value text
                // rather than ids.
                request.DictionaryValues = valueEF.Select(v=>v.Value).ToList();
            }

            var workflowCondition = new WorkflowCondition()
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
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled
            };


            return await Handle(workflowCondition, request, cancellationToken);
        }
    }
}
