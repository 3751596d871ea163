/*
 * Settings for the resume-issue rule action, and their JSON reading. It adds an optional resume
 * author.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition
{
    public class ResumeIssueParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType => (int)RuleActionTypeEnum.ResumeTicket;
        [Display(Name = "Author of resume")]
        public int? ResumeAuthor { get; set; }

        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<ResumeIssueParamsVM>(value);
        }
    }
}
