using System.ComponentModel.DataAnnotations;

using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.IssuePriority.Commands
{
    /// <summary>
    /// NameId is required, and Weight, Color and ExternalKey have no validation attributes.
    /// </summary>
    public class CreateIssuePriorityCommand : CreateCommand
    {
        /// <summary>
        /// This will be used to lookup for an existing translation record.
        /// </summary>
        [Required(ErrorMessage = ValidationMessages.Required)]
        public Guid? NameId { get; set; }

        /// <summary>
        /// This will be used to update an existing or insert a new translation record (if the NameId is empty we will generate a new one).
        /// </summary>
        public TranslationDto? Name { get; set; }
        /// <summary>
        /// Nullable, so a priority can be created without a weight.
        /// </summary>
        public int? Weight { get; set; }
        public string? Color { get; set; }
        public string? ExternalKey { get; set; }
    }
}
