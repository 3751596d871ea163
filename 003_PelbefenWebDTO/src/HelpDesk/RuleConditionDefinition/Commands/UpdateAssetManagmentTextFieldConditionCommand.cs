/*
 * Update command on UpdateConditionCommand that carries a required field name and a searched
 * phrase.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class UpdateAssetManagmentTextFieldConditionCommand : UpdateConditionCommand
    {
        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public string FieldName { get; set; }

        /// <summary>
        /// Required turns away null, empty or whitespace-only phrases, as it does for FieldName
        /// above.
        /// </summary>
        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public string SearchedPhrase { get; set; }
    }
}
