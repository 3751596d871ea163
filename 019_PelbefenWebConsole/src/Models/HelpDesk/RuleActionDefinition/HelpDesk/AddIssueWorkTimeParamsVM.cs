/*
 * Describes a rule action that logs work time on an issue. It holds a work log type, a work time
 * as a number, as text or as an attribute id, and three mode strings. Newtonsoft serializes the
 * whole model in both directions.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class AddIssueWorkTimeParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType => (int)RuleActionTypeEnum.AddIssueWorkTime;

        [Display(Name = "Work log type")]
        public Guid WorklogTypeId { get; set; }

        [Display(Name = "Work time")]
        public int? WorkTime { get; set; } 

        [Display(Name = "Work time")]
        public string? WorkTimeStr { get; set; } 

        /// <summary>
        /// Each of the three modes defaults to "attribute". Newtonsoft sets only members present in
        /// the JSON, so a stored record without a mode key reads back as "attribute".
        /// </summary>
        public string WorkTimeMode { get; set; } = "attribute";

        [Display(Name = "Work time attribute")]
        public Guid? WorkTimeAttributeId { get; set; } 

        public string WorkLogTypeMode { get; set; } = "attribute";

        public string CreatedDateMode { get; set; } = "attribute"; 


        public override BaseRuleActionParamsVM FromJson(string value)
        {
            var model = JsonConvert.DeserializeObject<AddIssueWorkTimeParamsVM>(value);
            return model;
        }

        public override string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
