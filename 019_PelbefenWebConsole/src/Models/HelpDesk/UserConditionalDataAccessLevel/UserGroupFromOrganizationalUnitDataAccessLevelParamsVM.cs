/*
 * Holds the organizational unit settings that select user groups in Params and converts them to
 * and from JSON. Reading creates a new Params from the string and returns this instance, and
 * writing serializes all four fields.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class UserGroupFromOrganizationalUnitDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.UserGroupFromOrganizationalUnitDataAccessLevel;
        public AccessParams Params { get; set; } = new(); //DEFAULT

        public override BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value)
        {
            this.Params = JsonConvert.DeserializeObject<AccessParams>(value);

            return this;
        }

        public override string SubjectToJson()
        {
            return JsonConvert.SerializeObject(this.Params);
        }

        public class AccessParams
        {
            [Display(Name = "My organizational unit")]
            public bool MyOrganizationalUnits { get; set; }
            /// <summary>
            /// Starts empty rather than null, so a new instance serializes it as an empty array. A
            /// JSON subject that leaves out this key still keeps the empty list from the
            /// initializer.
            /// </summary>
            [Display(Name = "Allowed organizational units")]
            public List<Guid> AllowedOrganizationalUnits { get; set; } = new();
            [Display(Name = "Use hierarchy level")]
            public bool UseOrganizationalUnitHierarchyLevel { get; set; }
            [Display(Name = "Hierarchy level")]
            public int OrganizationalUnitHierarchyLevel { get; set; } //hierarchy level
        }
    }
}
