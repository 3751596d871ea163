/*
 * Gathers the settings of a rule action that creates a domain user. These are a domain controller;
 * issue attributes for first, last and user name, plus optional email, department, location and
 * UPN; a display name template; the DN; a password; and extra field mappings. The constructor
 * seeds defaults that survive deserialization, and Initialize fills a select list of candidate
 * person attributes.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using Pelbefen.Web.Console.Models.Settings.DirectoryService;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class AddUserToDomainParamsVM : BaseRuleActionParamsVM
    {
        [Display(Name = "Domain controller")]
        [Required(ErrorMessage = "Domain controller is required!")]
        public Guid? DomainControllerId { get; set; }

        [Display(Name = "First name")]
        [Required(ErrorMessage = "First name is required!")]
        public Guid? FirstNameAttributeId { get; set; }

        [Display(Name = "Last name")]
        [Required(ErrorMessage = "Last name is required!")]
        public Guid? LastNameAttributeId { get; set; }

        /// <summary>
        /// Defaults to a template that combines first and last name tokens; the ${...} tokens are
        /// stored here as literal text.
        /// </summary>
        [Display(Name = "Display name")]
        public string? DisplayName { get; set; }

        [Display(Name = "User principal name")]
        public Guid? UserPrincipalNameAttributeId { get; set; }

        [Display(Name = "Suffix")]
        public string? UserPrincipalNameSuffix { get; set; }

        [Display(Name = "User name")]
        [Required(ErrorMessage = "User name is required!")]
        public Guid? UserNameAttributeId { get; set; }

        [Display(Name = "Dn")]
        [Required(ErrorMessage = "Dn is required!")]
        public string? Dn { get; set; }

        [Display(Name = "Password")]
        [Required(ErrorMessage = "Password is required!")]
        public string? Password { get; set; }

        [Display(Name = "Email")]
        public Guid? EmailAttributeId { get; set; }

        [Display(Name = "Department")]
        public Guid? DepartmentAttributeId { get; set; }
        [Display(Name = "Location")]
        public Guid? LocationAttributeId { get; set; }

        public override int ActionType => (int)RuleActionTypeEnum.AddUserToDomain;

        [Display(Name = "Field mapping")]
        public List<AddUserToDomainFieldMappingVM>? Mappings { get; set; }
        /// <summary>
        /// Only Initialize builds this list; Newtonsoft does not use the private setter by default,
        /// so it stays null on a deserialized model until Initialize runs.
        /// </summary>
        public SelectList? SourceAttributeList { get; private set; }

        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<AddUserToDomainParamsVM>(value);
        }

        /// <summary>
        /// Newtonsoft calls this constructor before filling members, so a stored record without
        /// DisplayName or Mappings comes back with the template and an empty list rather than null.
        /// </summary>
        public AddUserToDomainParamsVM()
        {
            DisplayName = "${FirstName} ${LastName}";
            Mappings = new List<AddUserToDomainFieldMappingVM>();
        }
        public async Task Initialize(ApiContext apiContext)
        {
            // Reads the HelpDesk module's person attribute definitions from the cache.
            var attributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.HelpDesk, BusinessObjectType.Person);
            var ret = new List<SelectListItem>();
            foreach (var attr in attributes)
            {
                // An attribute is skipped only when it is not a Reference and has none of the four
                // issue-person codes, so either condition keeps it. A Reference attribute without
                // a code is listed, a non-Reference attribute coded IssueReporter is listed, and a
                // non-Reference attribute with another code is dropped.
                if (attr.DataType != AttributeDataType.Reference 
                    && attr.DataType != AttributeDataType.Reference
                    && attr.SystemAttributeCode != SystemAttributeCode.IssuePersons
                    && attr.SystemAttributeCode != SystemAttributeCode.IssueObserverPerson
                    && attr.SystemAttributeCode != SystemAttributeCode.IssueAssigneePerson
                    && attr.SystemAttributeCode != SystemAttributeCode.IssueReporter
                    )
                    continue;
                ret.Add(new SelectListItem(attr.LabelTranslated, attr.Id.ToString()));
            }
            // "Value" and "Text" are the SelectListItem properties used for option value and
            // label, so each option posts the attribute id and shows its translated label.
            SourceAttributeList = new SelectList(ret, "Value", "Text");
        }
    }
}
