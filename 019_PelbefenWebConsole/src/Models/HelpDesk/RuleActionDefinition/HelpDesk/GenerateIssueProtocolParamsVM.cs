/*
 * Parameters for an action that needs one protocol, picked by id and required before the JSON is
 * stored.
 */
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class GenerateIssueProtocolParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType => 35;

        /// <summary>
        /// Nullable so an unpicked protocol arrives as null and fails Required.
        /// </summary>
        [Display(Name = "Protocol")]
        [Required(ErrorMessage = "Protocol is required!")]
        public Guid? ProtocolId { get; set; }

        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<GenerateIssueProtocolParamsVM>(value)!;
        }
    }
}
