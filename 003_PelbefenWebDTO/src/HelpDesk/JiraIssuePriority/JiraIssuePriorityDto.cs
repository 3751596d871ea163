/*
 * Priority record with an id and a name. The name is held as an optional translated string, an
 * optional translation id and an optional nested translation; unlike IssueTypeDto, NameTranslated
 * here may be null.
 */
namespace Pelbefen.Web.DTO.HelpDesk.JiraIssuePriority
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using Pelbefen.Shared;
    using Pelbefen.Web.DTO.Common;
    using Pelbefen.Web.DTO.Settings.Translation;
    public class JiraIssuePriorityDto : BaseDto
    {
        public Guid Id { get; set; }

        public string? NameTranslated { get; set; }

        public Guid? NameId { get; set; }

        public TranslationDto? Name { get; set; }
    }
}
