/*
 * Carries the settings for person access by organizational unit: allowed unit ids, a "my unit"
 * flag, and an optional hierarchy level. They are persisted as one JSON object, written by
 * SubjectToJson and read back by AssignSubjectFromJson.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Newtonsoft.Json;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class PersonWithOrganizationalUnitDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {

        public class AccessParams
        {
            [Display(Name = "Allowed organizational units")]
            public List<Guid> AllowedOrganizationalUnits { get; set; }

            [Display(Name = "My organizational units")]
            public bool MyOrganizationalUnit { get; set; }

            [Display(Name = "Use hierarchy level")]
            public bool UseOrganizationalUnitHierarchyLevel { get; set; }

            [Display(Name = "Hierarchy level")]
            public int OrganizationalUnitHierarchyLevel { get; set; }

        }
        public AccessParams Params { get; set; } = new AccessParams();

        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.PersonWithOrganizationalUnitDataAccessLevel;

        public override BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value)
        {
            Params = JsonConvert.DeserializeObject<AccessParams>(value);
            return this;
        }
        public override string SubjectToJson()
        {
            return JsonConvert.SerializeObject(Params);
        }
    }
}
