/*
 * Input for updating a rule action definition. Beyond UpdateCommand it carries only the name,
 * description and parameters, so the action code, module and rule links are not part of it.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition.Commands
{
    public class UpdateRuleActionDefinitionCommand : UpdateCommand
    {
        /// <summary>
        /// Same checks as on create: a non-blank name within ConstraintConstant.TextLength2.
        /// </summary>
        [Required(ErrorMessage = MessageConstant.RequiredMessage)]
        [MaxLength(ConstraintConstant.TextLength2, ErrorMessage = MessageConstant.MaximumLengthTextMessage)]
        public string Name { get; set; }

        [MaxLength(ConstraintConstant.LongTextLength3, ErrorMessage = MessageConstant.MaximumLengthTextMessage)]
        public string Description { get; set; }

        [SanitizeIgnore]
        public string Parameters { get; set; }
    }
}
