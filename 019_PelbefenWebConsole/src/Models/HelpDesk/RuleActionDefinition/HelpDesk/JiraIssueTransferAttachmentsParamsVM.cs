/*
 * Parameters holding one switch for including comment attachments, round-tripped through JSON by
 * FromJson and ToJson.
 */
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class JiraIssueTransferAttachmentsParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType => 159;

        [Display(Name = "With comment attachments")]
        public bool WithCommentAttachments { get; set; }

        public override JiraIssueTransferAttachmentsParamsVM FromJson(string value)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<JiraIssueTransferAttachmentsParamsVM>(value)!;
        }

        /// <summary>
        /// Uses JsonConvert directly without settings instead of the base ToJson.
        /// </summary>
        public override string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }
}
