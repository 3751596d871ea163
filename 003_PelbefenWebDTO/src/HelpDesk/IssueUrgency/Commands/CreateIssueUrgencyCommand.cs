/*
 * Create command for an issue urgency: a name given by translation id, an optional inline
 * translation, and an optional weight and color.
 */
namespace Pelbefen.Web.DTO.HelpDesk.IssueUrgency.Commands
{
    using System.ComponentModel.DataAnnotations;

    using Pelbefen.Web.DTO.Common.Commands;
    using Pelbefen.Web.DTO.Settings.Translation;

    public class CreateIssueUrgencyCommand : CreateCommand
    {
        /// <summary>
        /// Required rejects a null NameId. The escaped braces leave a literal {0}, which the
        /// attribute fills with the property's display name, e.g. "You should fill out a NameId.".
        /// </summary>
        [Required(ErrorMessage = $"You should fill out a {{0}}.")]
        public Guid? NameId { get; set; }
        public TranslationDto? Name { get; set; }

        public int? Weight { get; set; }

        public string? Color { get; set; }
    }
}
