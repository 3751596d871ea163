/*
 * Holds the organizational-unit access settings: allowed unit ids, "my units" and "any unit"
 * flags, and an optional hierarchy level with its switch. The whole set is serialized by
 * SubjectToJson and restored by AssignSubjectFromJson, and the class reports
 * OrganizationalUnitDataAccessLevel as its level type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Newtonsoft.Json;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class OrganizationalStructureDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {

        public class AccessParams
        {

            [Display(Name = "Allowed organizational units")]
            public List<Guid> AllowedOrganizationalUnits { get; set; }

            [Display(Name = "My organizational units")]
            public bool MyOrganizationalUnits { get; set; }

            [Display(Name = "Any organizational unit")]
            public bool AnyOrganizationalUnit { get; set; }

            [Display(Name = "UseOrganizationalStructureHierarchyLevel")]
            public bool UseOrganizationalStructureHierarchyLevel { get; set; }

            [Display(Name = "OrganizationalStructureHierarchyLevel")]
            public int OrganizationalStructureHierarchyLevel { get; set; }

        }
        public AccessParams Params { get; set; } = new AccessParams();

        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.OrganizationalUnitDataAccessLevel;

        public override BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value)
        {
            // The whole Params object is replaced, so the five settings always come from the same
            // JSON document; keys it omits take AccessParams defaults.
            Params = JsonConvert.DeserializeObject<AccessParams>(value);
            return this;
        }
        public override string SubjectToJson()
        {
            return JsonConvert.SerializeObject(Params);
        }
    }
}
