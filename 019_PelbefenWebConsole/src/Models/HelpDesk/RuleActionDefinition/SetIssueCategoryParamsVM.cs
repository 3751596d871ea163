/*
 * Parameter model for the action that sets a ticket's category to one chosen id. It is validated
 * on the form and restored from JSON.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition
{
    public class SetIssueCategoryParamsVM : BaseRuleActionParamsVM
    {
        /// <summary>
        /// Nullable so that no category binds as null and fails Required.
        /// </summary>
        [Display(Name = "Category")]
        [Required(ErrorMessage = "Category is required!")]
        public Guid? IssueCategoryId { get; set; }
        public override int ActionType
        {
            get
            {
                return (int)Shared.RuleActionTypeEnum.SetTicketCategory;
            }
        }

        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<SetIssueCategoryParamsVM>(value);
        }
    }
}
