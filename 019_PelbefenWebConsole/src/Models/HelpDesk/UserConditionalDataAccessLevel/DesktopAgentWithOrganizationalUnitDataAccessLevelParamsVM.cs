/*
 * Stores the organizational unit settings for the
 * DesktopAgentWithOrganizationalUnitDataAccessLevel type and converts them to and from JSON.
 * SubjectToJson writes Params, and AssignSubjectFromJson replaces it with a parsed object.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class DesktopAgentWithOrganizationalUnitDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.DesktopAgentWithOrganizationalUnitDataAccessLevel;
        /// <summary>
        /// AssignSubjectFromJson replaces this object rather than merging into it, so a reference
        /// to the old Params stops reflecting this model after a parse.
        /// </summary>
        public AccessParams Params { get; set; } = new AccessParams();

        public class AccessParams
        {
            [Display(Name = "User organizational units")]
            public bool UserOrganizationalUnits { get; set; }

            [Display(Name = "Any organizational units")]
            public bool AnyOrganizationalUnits { get; set; }

            [Display(Name = "Allowed organizational units")]
            public List<Guid> AllowedOrganizationalUnits { get; set; } = new List<Guid>();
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
