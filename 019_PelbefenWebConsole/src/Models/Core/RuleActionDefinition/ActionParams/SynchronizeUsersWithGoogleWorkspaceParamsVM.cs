/*
 * Parameters of the rule action that synchronizes users with Google Workspace: required credential
 * and organization ids plus the property used to identify users, stored as JSON.
 */
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Helpdesk;

namespace Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams
{
    public class SynchronizeUsersWithGoogleWorkspaceParamsVM : BaseRuleActionParamsVM
    {
        [Display(Name = "Credential")]
        [Required(ErrorMessage = "Credential are required!")]
        public Guid? CredentialId { get; set; }

        [Required]
        [Display(Name = "Organization")]
        public Guid? OrganizationId { get; set; }

        /// <summary>
        /// This property is not nullable, so if the JSON lacks a value it keeps the enum's default.
        /// </summary>
        [Display(Name = "Identify users by")]
        public GoogleWorkspaceIdentificationProperty IdentificationProperty { get; set; }

        public override int ActionType => (int)RuleActionTypeEnum.SynchronizeUsersWithGoogleWorkspace;

        public override BaseRuleActionParamsVM FromJson(string value)
        {
            // Returns a new instance rather than filling this one.
            var obj = JsonConvert.DeserializeObject<SynchronizeUsersWithGoogleWorkspaceParamsVM>(value);
            return obj;
        }

        /// <summary>
        /// Adds nothing to the base serialization.
        /// </summary>
        public override string ToJson()
        {
            return base.ToJson();
        }
    }
}
