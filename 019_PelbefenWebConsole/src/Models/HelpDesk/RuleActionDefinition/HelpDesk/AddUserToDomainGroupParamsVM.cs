/*
 * Configures a domain-group action with a domain controller, the issue-related person as a string
 * and a configuration item type, all required. FromJson restores the concrete type from JSON.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class AddUserToDomainGroupParamsVM : BaseRuleActionParamsVM
    {
        [Display(Name = "Domain controller")]
        [Required(ErrorMessage = "Domain controller is required!")]
        public Guid? DomainControllerId { get; set; }

        /// <summary>
        /// Unlike the integer person context used by the sibling actions, this selection is a
        /// string, so the posted value is kept as text.
        /// </summary>
        [Display(Name = "Related person with issue in context")]
        [Required(ErrorMessage = "Person is required!")]
        public string? IssueRelatedPerson { get; set; }

        [Display(Name = "Configuration item type")]
        [Required(ErrorMessage = "Configuration item type is required!")]
        public Guid? ConfigurationItemTypeId { get; set; }

        public override int ActionType => (int)RuleActionTypeEnum.AddUserToDomainGroup;
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<AddUserToDomainGroupParamsVM>(value);
        }
    }
}
