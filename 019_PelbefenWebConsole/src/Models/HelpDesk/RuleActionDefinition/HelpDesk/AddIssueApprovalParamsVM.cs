/*
 * Keeps an issue approval definition in two forms: an object for editing and a JSON string for
 * storage. ToJson copies the object into the string before serializing, and FromJson turns the
 * string back into the object, so the two must stay paired.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.HelpDesk.Workflow;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class AddIssueApprovalParamsVM : BaseRuleActionParamsVM
    {
        public string? IssueApprovalParameters { get; set; }

        /// <summary>
        /// Excluded from JSON, so IssueApprovalParameters is the only form that persists.
        /// </summary>
        [JsonIgnore]
        public IssueApprovalVM IssueApproval { get; set; }

        public override int ActionType => (int)RuleActionTypeEnum.AddTicketApproval;

        public AddIssueApprovalParamsVM()
        {
            IssueApproval = new IssueApprovalVM();
        }

        public override BaseRuleActionParamsVM FromJson(string value)
        {
            var model = JsonConvert.DeserializeObject<AddIssueApprovalParamsVM>(value);
            // When the string is null or empty, IssueApproval stays the fresh instance made by the
            // constructor, which Newtonsoft calls before filling members.
            if (!string.IsNullOrEmpty(model.IssueApprovalParameters))
            {
                model.IssueApproval = JsonConvert.DeserializeObject<IssueApprovalVM>(model.IssueApprovalParameters);
            }

            return model;
        }

        public override string ToJson()
        {
            // Overwrites IssueApprovalParameters on this instance as a side effect, and must come
            // before the base call so anything it serializes sees the current approval.
            IssueApprovalParameters = Newtonsoft.Json.JsonConvert.SerializeObject(this.IssueApproval);
            return base.ToJson();
        }
    }
}
