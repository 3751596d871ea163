/*
 * Carries one issue status as a list item: its id and display name.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Settings.Translation;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueStatus
{
    public class IssueStatusListVM
    {
        public Guid? Id { get; set; }
        public string? Name { get; set; }
    }
}
