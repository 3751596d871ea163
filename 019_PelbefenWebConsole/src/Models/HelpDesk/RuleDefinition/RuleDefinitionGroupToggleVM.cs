/*
 * Carries a bulk activate or deactivate request: the ids of the chosen rule definitions and the
 * flag to apply to all of them.
 */
using Kendo.Mvc.UI.Fluent;
using Pelbefen.Web.Console.Helpers.Validation;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleDefinition
{
    public class RuleDefinitionGroupToggleVM
    {
        /// <summary>
        /// Required only rejects null here; an empty but non-null sequence passes validation.
        /// </summary>
        [Display(Name = "Selected")]
        [Required(ErrorMessage = "Selected is required!")]
        public IEnumerable<Guid> Selected { get; set; }

        [Display(Name = "Flag")]
        [Required(ErrorMessage = "Flag is required!")]
        public bool Flag { get; set; }
    }

}
