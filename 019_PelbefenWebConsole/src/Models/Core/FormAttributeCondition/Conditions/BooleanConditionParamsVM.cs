/*
 * Holds the editable settings of a condition that tests a yes/no custom attribute of an issue, for
 * rule, form attribute, SLA and workflow conditions. Each DTO constructor copies the attribute id
 * from the stored condition and reads the expected Value back from the JSON in its
 * RightOperandValue. The Get...Command methods then turn the edited state into create or update
 * commands for rules, SLAs or workflows.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.FormAttributeCondition.Conditions
{
    public class BooleanConditionParamsVM : BaseConditionParamsVM
    {
        /// <summary>
        /// The expected attribute value is a non-nullable bool, so it reads as false when the
        /// stored JSON has no Value property.
        /// </summary>
        public bool Value { get; set; }
        public override int ConditionType => (int)RuleConditionType.IssueCustomBitAttribute;

        /// <summary>
        /// This is nullable so that Required can fail when nothing is chosen; a plain Guid always
        /// holds a value and would pass.
        /// </summary>
        [Required(ErrorMessage = "Attribute is required!")]
        public Guid? LeftOperandAttributeId { get; set; }

        /// <summary>
        /// The JSON reads below build a temporary instance of this same class through this
        /// constructor.
        /// </summary>
        public BooleanConditionParamsVM() : base() { }

        public BooleanConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            LeftOperandAttributeId = condition.LeftOperandAttributeId;
            // RightOperandValue is JSON with a Value property: {"Value":true} gives true. Only
            // Value is kept from the temporary object, and a JSON text of null gives a null
            // object, so the .Value access throws.
            Value = JsonConvert.DeserializeObject<BooleanConditionParamsVM>(condition.RightOperandValue).Value;

        }
        public BooleanConditionParamsVM(FormAttributeConditionDto condition) : base(condition)
        {
            LeftOperandAttributeId = condition.LeftOperandAttributeId;
            Value = JsonConvert.DeserializeObject<BooleanConditionParamsVM>(condition.RightOperandValue).Value;

        }
        public BooleanConditionParamsVM(SLAConditionDto condition) : base(condition)
        {
            LeftOperandAttributeId = condition.LeftOperandAttributeId;
            Value = JsonConvert.DeserializeObject<BooleanConditionParamsVM>(condition.RightOperandValue).Value;

        }
        public BooleanConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            LeftOperandAttributeId = condition.LeftOperandAttributeId;
            Value = JsonConvert.DeserializeObject<BooleanConditionParamsVM>(condition.RightOperandValue).Value;

        }
        /// <summary>
        /// RuleId.Value throws when RuleId holds no value, so RuleId must be set before this call.
        /// </summary>
        public CreateIssueBitAttributeRuleConditionCommand GetCreateRuleConditionCommand()
        {
            return new CreateIssueBitAttributeRuleConditionCommand
            {
                RuleId = RuleId.Value,
                Value = Value,
                LeftOperandAttributeId = LeftOperandAttributeId,
            };
        }
        /// <summary>
        /// The update command carries only the attribute and the value; no rule, SLA or workflow id
        /// is set on it.
        /// </summary>
        public UpdateIssueBitAttributeConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateIssueBitAttributeConditionCommand
            {
                Value = Value,
                LeftOperandAttributeId = LeftOperandAttributeId,
            };
        }
        public CreateIssueBitAttributeSLAConditionCommand GetCreateSLAConditionCommand()
        {
            // The cast to SLAConditionActionType does no range check. SLAConditionActionTypeId and
            // SLADefinitionId must both hold values, or .Value throws.
            return new CreateIssueBitAttributeSLAConditionCommand
            {
                ActionType = (SLAConditionActionType)SLAConditionActionTypeId.Value,
                SLADefinitionId = SLADefinitionId.Value,
                Value = Value,
                LeftOperandAttributeId = LeftOperandAttributeId,
            };
        }
        public UpdateIssueBitAttributeSLAConditionCommand GetUpdateSLAConditionCommand()
        {
            return new UpdateIssueBitAttributeSLAConditionCommand
            {
                Value = Value,
                LeftOperandAttributeId = LeftOperandAttributeId
            };
        }
        /// <summary>
        /// WorkflowId must hold a value before this call, or .Value throws.
        /// </summary>
        public CreateIssueBitAttributeWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            return new CreateIssueBitAttributeWorkflowConditionCommand
            {
                WorkflowId = WorkflowId.Value,
                Value = Value,
                LeftOperandAttributeId = LeftOperandAttributeId,
            };
        }
        public UpdateIssueBitAttributeWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            return new UpdateIssueBitAttributeWorkflowConditionCommand
            {
                Value = Value,
                LeftOperandAttributeId = LeftOperandAttributeId
            };
        }
    }
}
