using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition
{
    /// <summary>
    /// Maps one attribute in DralaDex to one custom field in Redmine, found by its string id.
    /// </summary>
    public class RedmineToIssueFiledMappingVM
    {
        [Display(Name = "DralaDex attribute")]
        public Guid AttributeId { get; set; }
        [Display(Name = "Redmine attribute")]
        public string CustomAttributeId { get; set; }
        /// <summary>
        /// Used for display only; CustomAttributeId is the key.
        /// </summary>
        public string? CustomAttributeName { get; set; }
    }
}
