/*
 * Minimal widget model holding an id, a description text and a title.
 */
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class IssueWidgetDescriptionVM : ITitled
    {
        public Guid Id { get; set; }
        public string? Description { get; set; }
        public string? Title { get; set; }
    }
}
