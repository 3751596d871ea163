/*
 * Parameter model for the action that sets a ticket's communication channel. It is one required id
 * plus the fixed action code and JSON round trip.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition
{
    public class SetIssueCommunicationChannelParamsVM : BaseRuleActionParamsVM
    {
        /// <summary>
        /// A nullable Guid lets Required catch an unselected channel, which arrives as null.
        /// </summary>
        [Display(Name = "Communication channel")]
        [Required(ErrorMessage = "Communication channel is required!")]
        public Guid? CommunicationChannelId { get; set; }
        public override int ActionType
        {
            get
            {
                return (int)Shared.RuleActionTypeEnum.SetTicketCommunicationChannel;
            }
        }

        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<SetIssueCommunicationChannelParamsVM>(value);
        }
    }
}
