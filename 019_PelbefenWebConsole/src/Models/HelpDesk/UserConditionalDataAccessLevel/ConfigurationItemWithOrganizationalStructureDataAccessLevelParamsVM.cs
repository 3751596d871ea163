/*
 * Stores the organizational structure settings for the
 * ConfigurationItemWithOrganizationalStructureDataAccessLevel type and converts them to and from
 * JSON. SubjectToJson writes Params, and AssignSubjectFromJson replaces Params with a parsed copy
 * and returns this.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class ConfigurationItemWithOrganizationalStructureDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.ConfigurationItemWithOrganizationalStructureDataAccessLevel;
        public AccessParams Params { get; set; } = new AccessParams();

        public class AccessParams
        {
            [Display(Name = "AllowedOrganizationalStructures")]
            public List<Guid?>? AllowedOrganizationalStructures { get; set; }

            [Display(Name = "MyOrganizationalStructure")]
            public bool MyOrganizationalStructure { get; set; }

            [Display(Name = "ManagedOrganizationalStructures")]
            public bool ManagedOrganizationalStructures { get; set; }

            [Display(Name = "UseOrganizationalStructureHierarchyLevel")]
            public bool UseOrganizationalStructureHierarchyLevel { get; set; }

            /// <summary>
            /// A plain int defaulting to 0. Nothing here limits its range or ties it to
            /// UseOrganizationalStructureHierarchyLevel.
            /// </summary>
            [Display(Name = "OrganizationalStructureHierarchyLevel")]
            public int OrganizationalStructureHierarchyLevel { get; set; }
        }

        public override BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value)
        {
            this.Params = JsonConvert.DeserializeObject<AccessParams>(value);
            return this;
        }

        public override string SubjectToJson()
        {
            return JsonConvert.SerializeObject(this.Params);
        }
    }
}
