/*
 * Holds the choices for a rule action that adds a user to a domain group found through
 * configuration item relations. These are a domain controller, the issue person, parent and child
 * CI types, a relation type and Windows credentials. Every field is required, and FromJson only
 * deserializes the concrete type.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class AddUserToDomainGroupBasedOnCIRelationParamsVM : BaseRuleActionParamsVM
    {
        /// <summary>
        /// Each selection is a nullable id, so an empty form field stays null and fails its
        /// Required check. A Guid or int without the question mark would always count as present.
        /// </summary>
        [Display(Name = "Domain controller")]
        [Required(ErrorMessage = "Domain controller is required!")]
        public Guid? DomainControllerId { get; set; }

        [Display(Name = "Person assign to issue in context")]
        [Required(ErrorMessage = "Person is required!")]
        public int? PersonAssignToIssueInContext { get; set; }

        [Display(Name = "Parent configuration item type")]
        [Required(ErrorMessage = "Parent configuration item type is required!")]
        public Guid? ParentConfigurationItemTypeId { get; set; }

        [Display(Name = "Configuration item relation type")]
        [Required(ErrorMessage = "Configuration item relation type is required!")]
        public Guid? ConfigurationItemRelationTypeId { get; set; }

        [Display(Name = "Child configuration item type")]
        [Required(ErrorMessage = "Child configuration item type is required!")]
        public Guid? ChildConfigurationItemTypeId { get; set; }

        /// <summary>
        /// Stores the id of the credentials, not the credentials themselves.
        /// </summary>
        [Display(Name = "Credentials")]
        [Required(ErrorMessage = "Credentials are required!")]
        public Guid? CredentialWindowsId { get; set; }

        public override int ActionType => (int)RuleActionTypeEnum.AddUserToDomainGroupBasedOnCIRelation;
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<AddUserToDomainGroupBasedOnCIRelationParamsVM>(value);
        }
    }
}
