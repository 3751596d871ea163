/*
 * Updates a dictionary attribute condition, translating the dictionary value ids sent by the
 * client into the values themselves before storing them. It loads the attribute definition named
 * by LeftOperandAttributeId. If that attribute's data type is DictionaryValue, it loads the linked
 * dictionary with its Values and replaces request.DictionaryValues. The entity is then built and
 * passed, with the modified request, to the base Handle.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers;
using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;

public class UpdateIssueDictionaryConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateIssueDictionaryWorkflowConditionCommand>
{
    public UpdateIssueDictionaryConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(UpdateIssueDictionaryWorkflowConditionCommand request, CancellationToken cancellationToken)
    {
        // LeftOperandAttributeId must be set, and the first match must exist, because its DataType
        // and Name are read below.
        var operandAttribute = (await _context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId!.Value)).Data.FirstOrDefault();

        // For any other data type, DictionaryValues is stored exactly as received.
        if (operandAttribute.DataType == AttributeDataType.DictionaryValue)
        {
            // This needs DictionaryDefinitionId to be set. With = ["Values"] asks the query to
            // include the dictionary's values, which the filter below reads.
            var dictionary = (await _context.DictionaryDefinitionRepository.GetAsync(operandAttribute.DictionaryDefinitionId!.Value, new DataQuery { With = ["Values"]}))
                .Data
                .FirstOrDefault();

            // Keeps the dictionary entries whose Id, as a string, appears in the request. For
            // example, ids ["3","7"] against {3:"High", 5:"Low", 7:"Urgent"} give
            // ["High","Urgent"]. The order follows the dictionary, duplicate ids yield one entry,
            // and unknown ids are dropped.
            var selectedValues = dictionary.Values
                .Where(v => request.DictionaryValues.Any(d => d == v.Id.ToString()))
                .Select(v => v.Value)
                .ToList();

            // The request itself is overwritten, so the base Handle also sees values rather than
            // ids.
            request.DictionaryValues = selectedValues;
        }
        
        // The left operand is the attribute name plus "(Dictionary)"; for example, Priority gives
        // "Priority(Dictionary)".
        var workflowCondition = new WorkflowCondition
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
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        return await base.Handle(workflowCondition, request, cancellationToken);
    }
}
