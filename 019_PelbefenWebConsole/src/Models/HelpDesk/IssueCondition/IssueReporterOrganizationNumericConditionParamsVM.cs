using Newtonsoft.Json;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.Console.Models.Core.FormAttributeCondition.Conditions;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    /// <summary>
    /// ViewModel for the Issue requester organization numeric attribute type conditions.
    /// </summary>
    public class IssueReporterOrganizationNumericConditionParamsVM : BaseConditionParamsVM
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public IssueReporterOrganizationNumericConditionParamsVM() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="condition">The condition.</param>
        public IssueReporterOrganizationNumericConditionParamsVM(Web.DTO.HelpDesk.RuleConditionDefinition.RuleConditionDefinitionDto condition) : base(condition)
        {
            // Only the threshold is read from the stored JSON; the operator and the owning rule
            // come from the base constructor. If RightOperandValue is null, Newtonsoft throws; if
            // it is the JSON literal null, the deserialize returns null and reading ThresholdValue
            // throws.
            LeftOperandAttributeId = condition.LeftOperandAttributeId;
            // The JSON must carry a ThresholdValue that NumericConditionParamsVM can bind. A
            // missing property leaves the double at 0, so a saved threshold of 0 and an absent one
            // look the same.
            ThresholdValue = JsonConvert.DeserializeObject<NumericConditionParamsVM>(condition.RightOperandValue).ThresholdValue;
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="condition">The condition.</param>
        public IssueReporterOrganizationNumericConditionParamsVM(SLAConditionDto condition) : base(condition)
        {
            // Same mapping as the rule constructor, so a condition reopens the same way whether it
            // belongs to a rule, a service level or a workflow.
            LeftOperandAttributeId = condition.LeftOperandAttributeId;
            ThresholdValue = JsonConvert.DeserializeObject<NumericConditionParamsVM>(condition.RightOperandValue).ThresholdValue;
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="condition">The condition.</param>
        public IssueReporterOrganizationNumericConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            LeftOperandAttributeId = condition.LeftOperandAttributeId;
            ThresholdValue = JsonConvert.DeserializeObject<NumericConditionParamsVM>(condition.RightOperandValue).ThresholdValue;
        }

        /// <summary>
        /// Gets or sets the threshold value.
        /// </summary>
        /// <value>
        /// The threshold value.
        /// </value>
        public double ThresholdValue { get; set; }

        /// <summary>
        /// Gets the type of the condition.
        /// </summary>
        /// <value>
        /// The type of the condition.
        /// </value>
        public override Int32 ConditionType { get => (Int32)RuleConditionType.IssueReporterOrganizationNumericAttribute; }

        /// <summary>
        /// Nullable only so that model binding can report an empty selection through this message.
        /// The commands below pass it on without checking, so callers should check ModelState
        /// first.
        /// </summary>
        [Required(ErrorMessage = "Attribute is required!")]
        public Guid? LeftOperandAttributeId { get; set; }

        /// <summary>
        /// Gets the Issue requester organization numeric rule condition command.
        /// </summary>
        /// <returns></returns>
        public CreateIssueReporterOrganizationNumericRuleConditionCommand GetCreateRuleConditionCommand()
        {
            // RuleId.Value throws if the form was not posted for a rule. Call this only when the
            // condition is being created under a rule.
            return new CreateIssueReporterOrganizationNumericRuleConditionCommand
            {
                Operator = Operator,
                RuleId = RuleId.Value,
                ThresholdValue = ThresholdValue,
                LeftOperandAttributeId = LeftOperandAttributeId,
            };
        }

        /// <summary>
        /// Gets the Issue requester organization numeric rule condition command.
        /// </summary>
        /// <returns></returns>
        public UpdateIssueReporterOrganizationNumericConditionCommand GetUpdateRuleConditionCommand()
        {
            // The update command has no rule id, so an existing condition cannot be moved to
            // another rule through it.
            return new UpdateIssueReporterOrganizationNumericConditionCommand
            {
                Operator = Operator,
                ThresholdValue = ThresholdValue,
                LeftOperandAttributeId = LeftOperandAttributeId,
            };
        }

        /// <summary>
        /// Gets the Issue requester organization numeric SLA Condition command.
        /// </summary>
        /// <returns></returns>
        public CreateIssueReporterOrganizationNumericSLAConditionCommand GetCreateSLAConditionCommand()
        {
            // SLAConditionActionTypeId is cast straight to the enum. A number with no matching
            // member is passed on unchanged, and a null throws.
            return new CreateIssueReporterOrganizationNumericSLAConditionCommand
            {
                ActionType = (SLAConditionActionType)SLAConditionActionTypeId.Value,
                SLADefinitionId = SLADefinitionId.Value,
                Operator = Operator,
                ThresholdValue = ThresholdValue,
                LeftOperandAttributeId = LeftOperandAttributeId,
            };
        }

        /// <summary>
        /// Gets the Issue requester organization numeric SLA Condition command.
        /// </summary>
        /// <returns></returns>
        public UpdateIssueReporterOrganizationNumericSLAConditionCommand GetUpdateSLAConditionCommand()
        {
            // This type has no workflow command, unlike the other condition models.
            return new UpdateIssueReporterOrganizationNumericSLAConditionCommand
            {
                Operator = Operator,
                ThresholdValue = ThresholdValue,
                LeftOperandAttributeId = LeftOperandAttributeId,
            };
        }
    }
}
