using System.ComponentModel.DataAnnotations;

using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.IssueStatus.Commands
{
    /// <summary>
    /// Mirrors CreateIssueStatusCommand; keep the validation and the fields identical between them.
    /// </summary>
    public class UpdateIssueStatusCommand : UpdateCommand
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
        public string? Color { get; set; }
        public bool IsClosing { get; set; }
        public bool AvailableForComment { get; set; }
        public int? OrderIndex { get; set; }
        public string? ExternalKey { get; set; } = null!;
    }
}
