/*
 * Issue history grid row. It adds the issue id, the rule definition and translated old and new
 * values to the shared history fields.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Common;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueHistory
{
    public class IssueHistoryVM : ObjectHistoryVM
    {
        public Guid IssueId { get; set; }

        [Display(Name = "Rule Definition")]
        public string RuleDefinitionName { get; set; }

        public Guid? RuleDefinitionId { get; set; }

        /// <summary>
        /// The "[T]" prefix in these labels sets the translated columns apart from the plain old
        /// and new value columns.
        /// </summary>
        [Display(Name = "[T] Old value")]
        public string OldValueTextTranslated { get; set; }

        [Display(Name = "[T] New value")]
        public string NewValueTextTranslated { get; set; }
    }
}
