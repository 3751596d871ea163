/*
 * Parameters of the rule action that synchronizes users through Microsoft Graph: required
 * credential and organization ids plus a field mapping list, stored as JSON. The constructor fills
 * two JsonIgnore select lists from the DirectoryServiceDataType and DirectoryServiceObjectType
 * enums for the editing view.
 */
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.DirectoryService;
using Pelbefen.Web.Console.Models.Settings;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams
{
    public class SynchronizeUsersWithMicrosoftGraphParamsVM : BaseRuleActionParamsVM
    {
        [Display(Name = "Credential")]
        [Required(ErrorMessage = "Credential are required!")]
        public Guid? CredentialId { get; set; }

        [Required]
        [Display(Name = "Organization")]
        public Guid? OrganizationId { get; set; }

        /// <summary>
        /// This list goes into the JSON together with the ids.
        /// </summary>
        public List<DirectoryServiceFieldMappingVM> FieldMapping { get; set; }

        [JsonIgnore]
        public SelectList AvalaibleDataTypes { get; set; }

        [JsonIgnore]
        public SelectList AvalaibleObjectTypes { get; set; }

        public override int ActionType => (int)RuleActionTypeEnum.SynchronizeUsersWithMicrosoftGraph;

        public override BaseRuleActionParamsVM FromJson(string value)
        {
            // Newtonsoft builds the object through the parameterless constructor, so parsed
            // instances get their select lists filled too.
            var obj = JsonConvert.DeserializeObject<SynchronizeUsersWithMicrosoftGraphParamsVM>(value);
            return obj;
        }

        public override string ToJson()
        {
            return base.ToJson();
        }

        public SynchronizeUsersWithMicrosoftGraphParamsVM()
        {
            // Each enum member becomes an item with its name as text and its integer value as a
            // string, so a member with value 2 gets the value "2".
            var avalaibleDataTypes = Enum.GetValues(typeof(DirectoryServiceDataType))
                .Cast<DirectoryServiceDataType>()
                .Select(x => new SelectListItem(x.ToString(), ((int)x).ToString()));
            AvalaibleDataTypes = new SelectList(avalaibleDataTypes, "Value", "Text");

            var avalaibleObjectTypes = Enum.GetValues(typeof(DirectoryServiceObjectType))
                .Cast<DirectoryServiceObjectType>()
                .Select(x => new SelectListItem(x.ToString(), ((int)x).ToString()));
            AvalaibleObjectTypes = new SelectList(avalaibleObjectTypes, "Value", "Text");
        }
    }
}
