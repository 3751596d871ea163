using System.ComponentModel.DataAnnotations;

using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.IssueType.Commands
{
    /// <summary>
    /// Mirrors CreateIssueTypeCommand field for field; keep both in step when a field is added or
    /// its validation changes.
    /// </summary>
    public class UpdateIssueTypeCommand : UpdateCommand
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
        public string? Mask { get; set; }
        public string? ChangeMask { get; set; }
        public int OrderIndex { get; set; }
        public string? ExternalKey { get; set; }
        /// <summary>
        /// Null or empty passes validation; nothing here says whether either one clears the
        /// existing statuses.
        /// </summary>
        public List<Guid>? IssueStatusIds { get; set; }
    }
}
