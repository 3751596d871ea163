/*
 * Settings for the rule action that returns assets from the person tied to the issue in context,
 * read from JSON with Newtonsoft.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition
{
    public class ReturnAssetsFromPersonBasedOnIssueParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType => (int)RuleActionTypeEnum.ReturnAssetsFromPersonBasedOnIssue;

        [Display(Name = "Person related with issue in context")]
        [Required(ErrorMessage = "Person is required!")]
        public int PersonRelatedWithIssueInContext { get; set; }
        [Display(Name = "Protocol")]
        public Guid? SelectedProtocolId { get; set; }
        /// <summary>
        /// The override returns the derived type, so callers of this class need no cast.
        /// </summary>
        public override ReturnAssetsFromPersonBasedOnIssueParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<ReturnAssetsFromPersonBasedOnIssueParamsVM>(value);
        }
    }
}
