/*
 * Configures a rule action that records a person's absence from an issue. It holds the absence
 * type and the ids of the issue attributes that supply the person, the start and end dates, and
 * the substitute, all required.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class AddPersonAbsenceBasedOnIssueParamsVM : BaseRuleActionParamsVM
    {
        /// <summary>
        /// All five ids are nullable Guids, so an unset value stays null and fails Required. A
        /// non-nullable Guid would always count as present.
        /// </summary>
        [Display(Name = "Absence type")]
        [Required(ErrorMessage = "Absence type is required!")]
        public Guid?AbsenceTypeId { get; set; }

        [Display(Name = "Person attribute")]
        [Required(ErrorMessage = "Person attribute is required!")]
        public Guid? PersonAttributeId { get; set; }
        [Display(Name = "Absence start date attribute")]
        [Required(ErrorMessage = "Absence start date attribute is required!")]
        public Guid? AbsenceStartAtributeId { get; set; }
        [Display(Name = "Absence end date attribute")]
        [Required(ErrorMessage = "Absence end date attribute is required!")]
        public Guid? AbsenceEndAttributeId { get; set; }
        [Display(Name = "Substitute person attribute")]
        [Required(ErrorMessage = "Substitute person attribute is required!")]
        public Guid? SubstitutePersonAttributeId { get; set; }  

        public override int ActionType => (int)RuleActionTypeEnum.AddPersonAbsenceBasedOnIssue;
        

        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<AddPersonAbsenceBasedOnIssueParamsVM>(value);
        }
    }
}
