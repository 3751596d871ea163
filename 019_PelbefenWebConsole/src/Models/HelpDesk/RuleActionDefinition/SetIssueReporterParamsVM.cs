/*
 * Settings for the rule action that sets an issue's reporter. They hold an assign type, an
 * optional person, an optional pattern and flags for Subject and Description, and are read from
 * JSON with Newtonsoft.
 */
using Humanizer;
using Microsoft.AspNetCore.Mvc.Rendering;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition
{

    public class SetIssueReporterParamsVM : BaseRuleActionParamsVM
    {
        /// <summary>
        /// A free string with no validation attributes.
        /// </summary>
        public string AssignType { get; set; }
        [Display(Name = "Person")]
        public Guid? PersonId { get; set; }
        [Display(Name = "Pattern")]
        public string? IssueReporterPattern { get; set; }
        [Display(Name = "Subject")]
        public bool Subject { get; set; }
        [Display(Name = "Description")]
        public bool Description { get; set; }

        public override int ActionType => (int)RuleActionTypeEnum.SetIssueReporter;

        /// <summary>
        /// The override returns the derived type, so no cast is needed after FromJson.
        /// </summary>
        public override SetIssueReporterParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<SetIssueReporterParamsVM>(value);
        }
    }
}
