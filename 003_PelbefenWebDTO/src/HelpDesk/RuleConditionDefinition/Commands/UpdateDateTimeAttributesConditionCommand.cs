/*
 * Update payload that names a left operand by field name or attribute id and adds an optional
 * specified date and time.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateDateTimeAttributesConditionCommand :UpdateConditionCommand {

        public string LeftSubstractionFieldName { get; set; }
        public Guid? LeftSubstractionAttributeId { get; set; }

        /// <summary>
        /// This is nullable, so leaving the date unset is valid.
        /// </summary>
        public DateTime? SpecifiedValue { get; set; }
    }
}
