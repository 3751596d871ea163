/*
 * Condition data naming a left operand through a field name and an attribute id, plus an optional
 * fixed date. No property here is required.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateDateTimeAttributesConditionCommand
        : CreateConditionCommand
    {
        public string LeftSubstractionFieldName { get; set; }
        public Guid? LeftSubstractionAttributeId { get; set; }
        /// <summary>
        /// This stays null when no fixed date is sent.
        /// </summary>
        public DateTime? SpecifiedValue { get; set; }

    }
}
