using System.ComponentModel.DataAnnotations;

using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.IssueStatus.Commands
{
    /// <summary>
    /// NameId is required, so a caller must always send one, even when it also supplies the Name
    /// translation data.
    /// </summary>
    public class CreateIssueStatusCommand : CreateCommand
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
        /// Color is not validated, so any string or null is accepted.
        /// </summary>
        public string? Color { get; set; } = null!;
        public bool IsClosing { get; set; }
        public bool AvailableForComment { get; set; }
        /// <summary>
        /// OrderIndex is nullable here, whereas CreateIssueTypeCommand uses a non-nullable int.
        /// </summary>
        public int? OrderIndex { get; set; }
        public string? ExternalKey { get; set; } = null!;
    }
}
