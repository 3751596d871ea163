/*
 * Request payload for creating a rule condition that looks for a phrase in a named asset text
 * field; all three added fields carry Required.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateAssetManagmentTextFieldConditionCommand : CreateConditionCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid RuleId { get; set; }

        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string FieldName { get; set; }

        /// <summary>
        /// Required rejects null, empty and whitespace-only strings, so a blank phrase fails model
        /// validation.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string SearchedPhrase { get; set; }
    }
}
