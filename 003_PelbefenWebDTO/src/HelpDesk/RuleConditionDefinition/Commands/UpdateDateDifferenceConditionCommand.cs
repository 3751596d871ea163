/*
 * Holds both operands of a date subtraction, each given as a field name, an attribute id or a
 * current-time flag, plus a threshold and a time unit. Four subclasses reuse it without adding
 * members.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateDateDifferenceConditionCommand :UpdateConditionCommand {
        public string LeftSubstractionFieldName { get; set; }
        public Guid? LeftSubstractionAttributeId { get; set; }
        public bool LeftSubstractionAttributeDateTimeNow { get; set; }
        public string RightSubstractionFieldName { get; set; }
        public Guid? RightSubstractionAttributeId { get; set; }
        public bool RightSubstractionAttributeDateTimeNow { get; set; }
        /// <summary>
        /// No validation attributes sit on these members, so zero or negative thresholds and a null
        /// TimeUnit all pass DataAnnotations validation.
        /// </summary>
        public int ThresholdValue { get; set; }
        public string TimeUnit { get; set; }
    }
}
