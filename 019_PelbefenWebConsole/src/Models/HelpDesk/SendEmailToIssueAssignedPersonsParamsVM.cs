/*
 * Parameters for a send-email rule action: a subject of up to 1024 characters, required contents
 * of up to 8000 characters, and an optional assignment context id.
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk
{
    public class SendEmailToIssueAssignedPersonsParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType => (int)Pelbefen.Shared.RuleActionTypeEnum.SendEmail;

        [Display(Name = "Subject")]
        [MaxLength(1024, ErrorMessage = "Subject shouldn't have more than 1024 characters!")]
        public string Subject { get; set; }

        [Display(Name = "Contents")]
        [Required(ErrorMessage = "Contents are required!")]
        [MaxLength(8000, ErrorMessage = "Contents shouldn't have more than 8000 characters!")]
        public string Contents { get; set; }

        [Display(Name = "Assignment context")]
        public Guid? RelationContextId { get; set; }

        /// <summary>
        /// Returns a new instance deserialized from the JSON instead of filling this one. The
        /// validation attributes are not checked here.
        /// </summary>
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<SendEmailToIssueAssignedPersonsParamsVM>(value);
        }
    }
}
