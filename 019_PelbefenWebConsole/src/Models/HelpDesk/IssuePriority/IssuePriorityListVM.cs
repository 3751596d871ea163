/*
 * Carries one issue priority as a list item: its id, display name and weight.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Settings.Translation;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssuePriority
{
    public class IssuePriorityListVM
    {
        public Guid? Id { get; set; }
        public string? Name { get; set; }
        public int? Weight { get; set; }
    }
}
