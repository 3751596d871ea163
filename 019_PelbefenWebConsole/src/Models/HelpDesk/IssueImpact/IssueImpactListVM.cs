/*
 * Carries one issue impact as a list item: its id, display name and weight.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Settings.Translation;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueImpact
{
    public class IssueImpactListVM
    {
        public Guid? Id { get; set; }
        public string? Name { get; set; }

        public int? Weight { get; set; }
    }
}
