/*
 * Base payload for updating a condition: it adds a name, an operator, the owning rule id, an
 * optional left operand attribute and three flags to UpdateCommand, and every other command type
 * shown here derives from it, directly or through an intermediate class.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateConditionCommand: UpdateCommand {
        /// <summary>
        /// For strings, Required fails on null, empty or whitespace-only values. MaxLength accepts
        /// 255 characters and rejects 256, filling {0} with the property name and {1} with 255.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string Name { get; set; }

        [Required(ErrorMessage = "You should fill out a {0}.")]
        [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string Operator { get; set; }


        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid RuleId { get; set; }

        /// <summary>
        /// This is nullable, so a condition can be saved with no left operand attribute.
        /// </summary>
        public Guid? LeftOperandAttributeId { get; set; }
        /// <summary>
        /// These three flags are plain bools with no validation and are false on a new instance.
        /// </summary>
        public bool PendingForExpectedResult { get; set; }
        public bool ExpectedResult { get; set; }
        public bool PeriodicCheckEnabled { get; set; }
    }
}
