/*
 * Holds the parameters of a rule action that sends an SMS about an issue: the message text, which
 * is required and at most 512 characters, and an optional assignment context id. FromJson reads
 * stored parameters back by deserializing into a new instance of this class rather than filling
 * the current one.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk
{
    public class SendSMSToIssueAssignedPersonsParamsVM : BaseRuleActionParamsVM
    {
        /// <summary>
        /// Links these parameters to the SMS action by casting the shared enum value to an int,
        /// which is the form the base class exposes.
        /// </summary>
        public override int ActionType => (int)Pelbefen.Shared.RuleActionTypeEnum.SendSMS;

        [Display(Name = "Contents")]
        [Required(ErrorMessage = "Contents are required!")]
        [MaxLength(512, ErrorMessage = "Contents shouldn't have more than 512 characters!")]
        public string Contents { get; set; }

        [Display(Name = "Assignment context")]
        public Guid? RelationContextId { get; set; }

        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<SendSMSToIssueAssignedPersonsParamsVM>(value);
        }
    }
}
