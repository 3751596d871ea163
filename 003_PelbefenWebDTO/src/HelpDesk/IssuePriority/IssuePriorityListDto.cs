/*
 * Slim row for priority lists: the name is a plain string here, not a TranslationDto, with an
 * optional Weight.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.HelpDesk.IssuePriority
{
    public class IssuePriorityListDto
    {
        public Guid Id { get; set; }
        public string? Name { get; set; }
        public int? Weight { get; set; }
    }
}
