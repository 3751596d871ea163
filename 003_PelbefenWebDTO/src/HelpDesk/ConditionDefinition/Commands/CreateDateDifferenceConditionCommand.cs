/*
 * Condition data comparing two date operands against ThresholdValue in TimeUnit. Each side carries
 * a field name, an optional attribute id and a now flag. No property is marked required, so a
 * command with every operand field empty still validates.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateDateDifferenceConditionCommand
        : CreateConditionCommand
    {
        public string LeftSubstractionFieldName { get; set; }
        public Guid? LeftSubstractionAttributeId { get; set; }
        public bool LeftSubstractionAttributeDateTimeNow { get; set; }
        public string RightSubstractionFieldName { get; set; }
        public Guid? RightSubstractionAttributeId { get; set; }
        public bool RightSubstractionAttributeDateTimeNow { get; set; }
        /// <summary>
        /// This is a plain int, so it stays 0 when it is not set.
        /// </summary>
        public int ThresholdValue { get; set; }
        public string TimeUnit { get; set; }

    }
}
