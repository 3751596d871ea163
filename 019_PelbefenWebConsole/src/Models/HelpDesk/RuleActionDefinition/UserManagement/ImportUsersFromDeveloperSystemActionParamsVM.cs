/*
 * Parameter model for importing users from an external system. It holds a base URL, API key,
 * login, password and a date range code, all required, plus an optional action id. Every field is
 * serialized to JSON.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.UserManagement
{
    public class ImportUsersFromDeveloperSystemActionParamsVM : BaseRuleActionParamsVM
    {
        [Display(Name = "Url")]
        [Required(ErrorMessage = "Url is required!")]
        public string BaseUrl { get; set; }
        [Display(Name = "Key")]
        [Required(ErrorMessage = "Key is required!")]
        public string APIKey { get; set; }
        [Display(Name = "Login")]
        [Required(ErrorMessage = "Login is required!")]
        public string APILogin { get; set; }
        [Display(Name = "Password")]
        [Required(ErrorMessage = "Password is required!")]
        public string APIPassword { get; set; }
        /// <summary>
        /// A nullable Int32 lets an unchosen range bind as null so that Required catches it.
        /// </summary>
        [Display(Name = "Date range")]
        [Required(ErrorMessage = "Date range is required!")]
        public Int32? DateRangePeriodType { get; set; }
        /// <summary>
        /// Optional, so null means no action id is set for synchronization errors.
        /// </summary>
        [Display(Name = "Action triggered on synchronization error")]
        public Guid? OnErrorActionId { get; set; }
        public override int ActionType
        {
            get
            {
                return (int)Shared.RuleActionTypeEnum.ImportUsersFromDeveloperSystem;
            }
        }
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<ImportUsersFromDeveloperSystemActionParamsVM>(value);
        }
    }
}
