/*
 * Parameters pairing a required protocol with a required person relation from the issue in
 * context, plus two switches for where the generated protocol is attached.
 */
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class GenerateIssueRelatedPersonProtocolParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType => 158;

        [Display(Name = "Protocol")]
        [Required(ErrorMessage = "Protocol is required!")]
        public Guid? ProtocolId { get; set; }

        /// <summary>
        /// Nullable so a missing selection is null and fails Required, where a non-nullable int
        /// would default to 0 and pass.
        /// </summary>
        [Display(Name = "Person assign to issue in context")]
        [Required(ErrorMessage = "Person assign to issue in context is required!")]
        public int? PersonAssignToIssueInContext { get; set; }

        /// <summary>
        /// Both flags default to false and are not checked against each other, so both, one or
        /// neither may be set.
        /// </summary>
        [Display(Name = "Assign protocol to issue")]
        public bool AssignProtocolToIssue { get; set; }

        [Display(Name = "Assign protocol to person")]
        public bool AssignProtocolToPerson { get; set; }

        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<GenerateIssueRelatedPersonProtocolParamsVM>(value)!;
        }
    }
}
