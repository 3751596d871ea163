/*
 * Input for creating a rule action definition. It carries the action code, name, description and
 * parameters, optional rule and condition links, and the module and business object codes.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition.Commands
{
    public class CreateRuleActionDefinitionCommand : CreateCommand
    {
        [Required(ErrorMessage = MessageConstant.RequiredMessage)]
        public int ActionCode { get; set; }

        /// <summary>
        /// Required rejects null, empty and whitespace-only names. MaxLength caps the length at
        /// ConstraintConstant.TextLength2.
        /// </summary>
        [Required(ErrorMessage = MessageConstant.RequiredMessage)]
        [MaxLength(ConstraintConstant.TextLength2, ErrorMessage = MessageConstant.MaximumLengthTextMessage)]
        public string Name { get; set; }

        [MaxLength(ConstraintConstant.LongTextLength3, ErrorMessage = MessageConstant.MaximumLengthTextMessage)]
        public string Description { get; set; }

        [SanitizeIgnore]
        public string Parameters { get; set; }

        /// <summary>
        /// This rule link and the condition link below are both optional and stay null when not
        /// sent.
        /// </summary>
        public Guid? AssignedToRuleId { get; set; }

        public Guid? ParenConditionId { get; set; }

        public bool RunOnTrue { get; set; }

        public int Module { get; set; }

        public int? BusinessObject { get; set; }
    }
}
