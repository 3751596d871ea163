/*
 * Holds the settings of a condition that compares an issue's custom numeric attribute with a
 * threshold, using the Operator property from the base class. Each DTO constructor sets Operator
 * from the DTO itself and reads only the threshold from the JSON in RightOperandValue. The command
 * builders cover rules and workflows, and each passes the operator, threshold and attribute id.
 */
using Pelbefen.Shared;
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
using Pelbefen.Shared.Helpdesk;

namespace Pelbefen.Web.Console.Models.Core.FormAttributeCondition.Conditions
{
    public class NumericConditionParamsVM : BaseConditionParamsVM
    {
        /// <summary>
        /// The right-hand number of the comparison is a double. It is 0 when the stored JSON has no
        /// ThresholdValue.
        /// </summary>
        public double ThresholdValue { get; set; }

        public override int ConditionType => (int)RuleConditionType.IssueCustomNumericAttribute;

        /// <summary>
        /// This is nullable so that Required fails when no attribute is picked.
        /// </summary>
        [Required(ErrorMessage = "Attribute is required!")]
        public Guid? LeftOperandAttributeId { get; set; }

        public NumericConditionParamsVM() : base() { }

        public NumericConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // Operator comes from a DTO field, not from the JSON, so RightOperandValue needs only
            // the threshold: {"ThresholdValue":10.5} gives 10.5.
            Operator = condition.Operator;
            LeftOperandAttributeId = condition.LeftOperandAttributeId;
            ThresholdValue = JsonConvert.DeserializeObject<NumericConditionParamsVM>(condition.RightOperandValue).ThresholdValue;

        }
        public NumericConditionParamsVM(FormAttributeConditionDto condition) : base(condition)
        {
            Operator = condition.Operator;
            LeftOperandAttributeId = condition.LeftOperandAttributeId;
            ThresholdValue = JsonConvert.DeserializeObject<NumericConditionParamsVM>(condition.RightOperandValue).ThresholdValue;

        }
        public NumericConditionParamsVM(SLAConditionDto condition) : base(condition)
        {
            Operator = condition.Operator;
            LeftOperandAttributeId = condition.LeftOperandAttributeId;
            ThresholdValue = JsonConvert.DeserializeObject<NumericConditionParamsVM>(condition.RightOperandValue).ThresholdValue;

        }

        public NumericConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            Operator = condition.Operator;
            LeftOperandAttributeId = condition.LeftOperandAttributeId;
            ThresholdValue = JsonConvert.DeserializeObject<NumericConditionParamsVM>(condition.RightOperandValue).ThresholdValue;

        }
        /// <summary>
        /// RuleId.Value throws when RuleId is unset, so the rule id must be filled before building
        /// the command.
        /// </summary>
        public CreateIssueNumericAttributeRuleConditionCommand GetCreateRuleConditionCommand()
        {
            return new CreateIssueNumericAttributeRuleConditionCommand
            {
                Operator = Operator,
                RuleId = RuleId.Value,
                ThresholdValue = ThresholdValue,
                LeftOperandAttributeId = LeftOperandAttributeId
            };
        }
        /// <summary>
        /// The update command keeps the operator, threshold and attribute but sets no rule id.
        /// </summary>
        public UpdateIssueNumericAttributeConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateIssueNumericAttributeConditionCommand
            {
                Operator = Operator,
                ThresholdValue = ThresholdValue,
                LeftOperandAttributeId = LeftOperandAttributeId
            };
        }
        /// <summary>
        /// WorkflowId must hold a value before this call, or .Value throws.
        /// </summary>
        public CreateIssueNumericAttributeWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            return new CreateIssueNumericAttributeWorkflowConditionCommand
            {
                Operator = Operator,
                WorkflowId = WorkflowId.Value,
                ThresholdValue = ThresholdValue,
                LeftOperandAttributeId = LeftOperandAttributeId
            };
        }
        public UpdateIssueNumericAttributeWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            return new UpdateIssueNumericAttributeWorkflowConditionCommand()
            {
                Operator = Operator,
                ThresholdValue = ThresholdValue,
                LeftOperandAttributeId = LeftOperandAttributeId
            };
        }
    }
}
