using System.ComponentModel.DataAnnotations;

using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.IssueType.Commands
{
    /// <summary>
    /// Creates an issue type. NameId is required even though it is nullable, so validation rejects
    /// a missing value before the handler ever sees null.
    /// </summary>
    public class CreateIssueTypeCommand : CreateCommand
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
        /// Mask and ChangeMask are passed through as free text with no length or format check in
        /// this command.
        /// </summary>
        public string? Mask { get; set; }
        public string? ChangeMask { get; set; }
        public int OrderIndex { get; set; }
        public string? ExternalKey { get; set; }
        /// <summary>
        /// A null list and an empty list are both accepted here, since the property carries no
        /// validation attribute.
        /// </summary>
        public List<Guid>? IssueStatusIds { get; set; }
    }
}
