/*
 * Carries the editing state of a condition that matches a custom dictionary attribute on an issue
 * relation, and moves it between stored condition records and create or update commands. The two
 * data constructors copy the attribute id and field name from the record and recover the selected
 * values from the JSON right operand. The four Get methods then copy the current values into rule
 * or workflow command objects. The create commands need the RuleId or WorkflowId inherited from
 * the base to hold a value.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using Pelbefen.Shared.Helpdesk;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueRelationCustomDictionaryAttributeParamsVM: BaseConditionParamsVM
    {
        public string FieldName { get; set; }
        /// <summary>
        /// Required only rejects a null list here, so an empty list still passes validation.
        /// </summary>
        [Required(ErrorMessage = "No value selected!")]
        public List<string> DictionaryValues { get; set; }
        /// <summary>
        /// Tags the condition with the IssueRelationCustomDictionaryAttribute kind, cast to an
        /// integer.
        /// </summary>
        public override int ConditionType => (int)RuleConditionType.IssueRelationCustomDictionaryAttribute;
        /// <summary>
        /// A null attribute id fails validation with this message.
        /// </summary>
        [Required(ErrorMessage = "Dictionary is required!")]        
        public Guid? LeftOperandAttributeId { get; set; }

        public IssueRelationCustomDictionaryAttributeParamsVM() { }

        public IssueRelationCustomDictionaryAttributeParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            LeftOperandAttributeId = condition.LeftOperandAttributeId;
            FieldName = condition.LeftOperandValue;            
            // Parses the right operand as JSON into this same class and keeps only its list, so
            // {"DictionaryValues":["A","B"]} yields ["A","B"].
            DictionaryValues = JsonConvert.DeserializeObject<IssueRelationCustomDictionaryAttributeParamsVM>(condition.RightOperandValue).DictionaryValues;
        }

        public IssueRelationCustomDictionaryAttributeParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            LeftOperandAttributeId = condition.LeftOperandAttributeId;
            FieldName = condition.LeftOperandValue;
            // Workflow records use the same JSON shape as rule definitions.
            DictionaryValues = JsonConvert.DeserializeObject<IssueRelationCustomDictionaryAttributeParamsVM>(condition.RightOperandValue).DictionaryValues;
        }

        public CreateIssueRelationDictionaryRuleConditionCommand GetCreateRuleConditionCommand()
        {
            // RuleId.Value is read with no check, so RuleId must be set before this call.
            return new CreateIssueRelationDictionaryRuleConditionCommand
            {
                RuleId = RuleId.Value,
                FieldName = FieldName,                
                LeftOperandAttributeId = LeftOperandAttributeId,
                DictionaryValues = DictionaryValues,
            };
        }

        public UpdateIssueRelationDictionaryConditionCommand GetUpdateRuleConditionCommand()
        {
            // Sets no rule id, unlike the create command; only the editable fields are sent.
            return new UpdateIssueRelationDictionaryConditionCommand
            {                                
                FieldName = FieldName,                                
                LeftOperandAttributeId = LeftOperandAttributeId,
                DictionaryValues = DictionaryValues,
            };
        }

        public CreateIssueRelationDictionaryWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            return new CreateIssueRelationDictionaryWorkflowConditionCommand
            {
                WorkflowId = WorkflowId.Value,
                FieldName = FieldName,
                LeftOperandAttributeId = LeftOperandAttributeId,
                DictionaryValues = DictionaryValues,
            };
        }

        public UpdateIssueRelationDictionaryWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            // Likewise sets no workflow id.
            return new UpdateIssueRelationDictionaryWorkflowConditionCommand
            {
                FieldName = FieldName,
                LeftOperandAttributeId = LeftOperandAttributeId,
                DictionaryValues = DictionaryValues,
            };
        }

    }
}
