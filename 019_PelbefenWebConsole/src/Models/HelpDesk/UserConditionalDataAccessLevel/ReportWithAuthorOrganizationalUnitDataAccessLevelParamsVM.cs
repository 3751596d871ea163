/*
 * Holds organizational unit based report access settings in Params and converts them to and from a
 * JSON string. Reading builds a new Params rather than merging into the existing one, and writing
 * outputs every field, including the hierarchy level.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class ReportWithAuthorOrganizationalUnitDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.ReportWithAuthorOrganizationalUnitDataAccessLevel;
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
            [Display(Name = "My organizational units")]
            public bool MyOrganizationalUnits { get; set; }
            /// <summary>
            /// Starts as an empty list, so a default Params serializes it as an empty array rather
            /// than null.
            /// </summary>
            [Display(Name = "Allowed organizational units")]
            public List<Guid> AllowedOrganizationalUnits { get; set; } = new();
            [Display(Name = "Use hierarchy level")]
            public bool UseOrganizationalUnitHierarchyLevel { get; set; }
            /// <summary>
            /// A plain int that defaults to 0. This class stores it next to
            /// UseOrganizationalUnitHierarchyLevel without relating the two or limiting its range.
            /// </summary>
            [Display(Name = "Hierarchy level")]
            public int OrganizationalUnitHierarchyLevel { get; set; } //hierarchy level
            }
    }
}
