/*
 * Update payload that adds a required field name and a required list of value strings to the
 * shared condition fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueReporterParamsConditionCommand : UpdateConditionCommand {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string FieldName { get; set; }

        /// <summary>
        /// The list must be non-null, but empty entries inside it are not checked.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<string> Values { get; set; }
    }
}
