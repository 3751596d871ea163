/*
 * Holds what the user-synchronization action needs: a base URL, API login and password, a domain
 * controller, Windows credentials, an initial account password and a UPN suffix. Every field is
 * Required, and none is marked JsonIgnore, so all of them, the password strings included, go into
 * the JSON.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.UserManagement
{
    public class EdenUsersSynchronizationActionParamsVM : BaseRuleActionParamsVM
    {
        /// <summary>
        /// Required rejects null, empty and whitespace-only strings. The URL format itself is not
        /// checked here.
        /// </summary>
        [Display(Name = "Url")]
        [Required(ErrorMessage = "Url is required!")]
        public string BaseUrl { get; set; }
        [Display(Name = "Username")]
        [Required(ErrorMessage = "Username is required!")]
        public string APILogin { get; set; }
        [Display(Name = "Password")]
        [Required(ErrorMessage = "Password is required!")]
        public string APIPassword { get; set; }
        [Display(Name = "Domain controller")]
        [Required(ErrorMessage = "Domain controller is required!")]
        public Guid? DomainControllerId { get; set; }
        [Display(Name = "Credentials")]
        [Required(ErrorMessage = "Credentials are required!")]
        public Guid? CredentialWindowsId { get; set; }
        /// <summary>
        /// Held as an ordinary string property and validated only for presence.
        /// </summary>
        [Display(Name = "Initial account password")]
        [Required(ErrorMessage = "Initial account password is required!")]
        public string InitialAccountPassword { get; set; }
        /// <summary>
        /// Only presence is checked here; no pattern is applied to the suffix text.
        /// </summary>
        [Display(Name = "UPN Suffix")]
        [Required(ErrorMessage = "UPN Suffix is required!")]
        public string UserPrincipalNameSuffix { get; set; }
        public override int ActionType
        {
            get
            {
                return (int)Shared.RuleActionTypeEnum.EdenUsersSynchronization;
            }
        }
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<EdenUsersSynchronizationActionParamsVM>(value);
        }
    }
}
