/*
 * Update payload that adds a required list of dictionary value strings to the shared condition
 * fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueDictionaryConditionCommand : UpdateConditionCommand {
        /// <summary>
        /// A null list fails, but empty strings inside the list are not checked.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<string> DictionaryValues { get; set; }
    }
}
