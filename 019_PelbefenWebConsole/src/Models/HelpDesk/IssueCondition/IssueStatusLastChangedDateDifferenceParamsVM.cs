/*
 * Holds a date-difference condition on the time an issue's status last changed, for rules and
 * workflows only. The settings are split into two argument objects. LeftArgument holds the
 * subtraction operands, and RightArgument holds the threshold and time unit. Each is read from its
 * own operand JSON column. Each command builder flattens both objects into a single command, and
 * the create variants add the owner id.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using Pelbefen.Web.Console.Models.HelpDesk.RuleCondition;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition {
    public class IssueStatusLastChangedDateDifferenceParamsVM : BaseConditionParamsVM {
        /// <summary>
        /// Both properties must be non-null before any Get…Command call, since every builder reads
        /// through them without checks.
        /// </summary>
        public DateDifferenceLeftArgumentConditionParams LeftArgument { get; set; }
        public DateDifferenceRightArgumentConditionParams RightArgument { get; set; }

        public override int ConditionType { get { return 48; } }

        public IssueStatusLastChangedDateDifferenceParamsVM() {
            // A new condition starts with the field path "IssueStatus.LastChanged.Date" as the
            // right subtraction operand; a loaded condition instead takes whatever path its stored
            // JSON holds.
            LeftArgument = new() { RightSubstractionFieldName = "IssueStatus.LastChanged.Date" };
            RightArgument = new();
        }

        public IssueStatusLastChangedDateDifferenceParamsVM(RuleConditionDefinitionDto condition) : base(condition) {
            // The left and right operands are deserialized from separate columns into different
            // types; a JSON value of null leaves that argument null.
            LeftArgument = JsonConvert.DeserializeObject<DateDifferenceLeftArgumentConditionParams>(condition.LeftOperandValue);
            RightArgument = JsonConvert.DeserializeObject<DateDifferenceRightArgumentConditionParams>(condition.RightOperandValue);
        }

        public IssueStatusLastChangedDateDifferenceParamsVM(WorkflowConditionDto condition) : base(condition) {
            LeftArgument = JsonConvert.DeserializeObject<DateDifferenceLeftArgumentConditionParams>(condition.LeftOperandValue);
            RightArgument = JsonConvert.DeserializeObject<DateDifferenceRightArgumentConditionParams>(condition.RightOperandValue);
        }

        /// <summary>
        /// Maps LeftArgument to the two subtraction fields and RightArgument to ThresholdValue and
        /// TimeUnit; RuleId must be set or .Value throws.
        /// </summary>
        public CreateIssueStatusLastChangedDateDifferenceRuleConditionCommand GetCreateRuleConditionCommand() {
            return new CreateIssueStatusLastChangedDateDifferenceRuleConditionCommand() {
                LeftSubstractionAttributeDateTimeNow = LeftArgument.LeftSubstractionAttributeDateTimeNow,
                RightSubstractionFieldName = LeftArgument.RightSubstractionFieldName,
                ThresholdValue = RightArgument.ThresholdValue,
                TimeUnit = RightArgument.TimeUnit,
                RuleId = RuleId!.Value,
            };
        }

        /// <summary>
        /// Sends the same four values as the create but no rule or condition id, so the caller
        /// supplies the target.
        /// </summary>
        public UpdateIssueStatusLastChangedDateDifferenceRuleConditionCommand GetUpdateRuleConditionCommand() {
            return new UpdateIssueStatusLastChangedDateDifferenceRuleConditionCommand() {
                LeftSubstractionAttributeDateTimeNow = LeftArgument.LeftSubstractionAttributeDateTimeNow,
                RightSubstractionFieldName = LeftArgument.RightSubstractionFieldName,
                ThresholdValue = RightArgument.ThresholdValue,
                TimeUnit = RightArgument.TimeUnit,

            };
        }

        /// <summary>
        /// Same mapping as the rule create, with WorkflowId (required, or .Value throws) as the
        /// owner.
        /// </summary>
        public CreateIssueStatusLastChangedDateDifferenceWorkflowConditionCommand GetCreateWorkflowConditionCommand() {
            return new CreateIssueStatusLastChangedDateDifferenceWorkflowConditionCommand() {
                LeftSubstractionAttributeDateTimeNow = LeftArgument.LeftSubstractionAttributeDateTimeNow,
                RightSubstractionFieldName = LeftArgument.RightSubstractionFieldName,
                ThresholdValue = RightArgument.ThresholdValue,
                TimeUnit = RightArgument.TimeUnit,
                WorkflowId = WorkflowId!.Value,
            };
        }

        /// <summary>
        /// Carries no Operator, unlike the status-list workflow updates.
        /// </summary>
        public UpdateIssueStatusLastChangedDateDifferenceWorkflowConditionCommand GetUpdateWorkflowConditionCommand() {
            return new UpdateIssueStatusLastChangedDateDifferenceWorkflowConditionCommand() {
                LeftSubstractionAttributeDateTimeNow = LeftArgument.LeftSubstractionAttributeDateTimeNow,
                RightSubstractionFieldName = LeftArgument.RightSubstractionFieldName,
                ThresholdValue = RightArgument.ThresholdValue,
                TimeUnit = RightArgument.TimeUnit,
            };
        }
    }
}
