/*
 * An editable rule action definition with a name of up to 255 characters, a description of up to
 * 1024 characters, an action code and an optional Parameters string.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition
{
    public class RuleActionDefinitionVM : IPelbefenCloneable
    {
        public Guid? Id { get; set; }

        public int ActionCode { get; set; }

        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required!")]
        [MaxLength(255, ErrorMessage = "Name shouldn't have more than 255 characters!")]
        public string Name { get; set; }

        [Display(Name = "Description")]
        [MaxLength(1024, ErrorMessage = "Description shouldn't have more than 1024 characters!")]
        public string? Description { get; set; }

        /// <summary>
        /// May be null, unlike Parameters on the grid row.
        /// </summary>
        public string? Parameters { get; set; }

    }
}
