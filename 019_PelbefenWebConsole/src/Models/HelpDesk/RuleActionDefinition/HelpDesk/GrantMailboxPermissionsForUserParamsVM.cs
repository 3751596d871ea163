/*
 * Parameters for granting mailbox permissions: a domain controller, a person relation from the
 * issue in context, a configuration item type, and a user name and password. Data annotations
 * require all of them before the JSON is stored.
 */
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class GrantMailboxPermissionsForUserParamsVM : BaseRuleActionParamsVM
    {
        /// <summary>
        /// The Guid? and Int32? selections are nullable, so an empty choice is null and fails
        /// Required instead of binding to a default value.
        /// </summary>
        [Display(Name = "Domain controller")]
        [Required(ErrorMessage = "Domain controller is required!")]
        public Guid? DomainControllerId { get; set; }

        [Display(Name = "Related person with issue in context")]
        [Required(ErrorMessage = "Person is required!")]
        public Int32? IssuePersonRelationContext { get; set; }


        [Display(Name = "Configuration item type")]
        [Required(ErrorMessage = "Configuration item type is required!")]
        public Guid? ConfigurationItemTypeId { get; set; }

        [Display(Name = "Credentials - user name")]
        [Required(ErrorMessage = "User name is required!")]
        public String? UserCredentialName { get; set; }

        /// <summary>
        /// Stored encrypted through SecretCryptography. A password box, so Edit never shows it; left
        /// empty on Edit, the stored one is kept.
        /// </summary>
        [Display(Name = "Credentials - password")]
        [DataType(DataType.Password)]
        [Required(ErrorMessage = "Password is required!")]
        public String? UserCredentialPassword { get; set; }

        public override int ActionType => 73;

        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<GrantMailboxPermissionsForUserParamsVM>(value)!;
        }
    }
}
