/*
 * Holds the reporter organizational-unit access settings: a "my units" flag, an optional hierarchy
 * level with its on/off switch, and allowed unit strings. All four values are serialized together
 * by SubjectToJson and restored wholesale by AssignSubjectFromJson.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Newtonsoft.Json;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class IssueWithReporterOrganizationalUnitDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {

        public class AccessParams
        {
            [Display(Name = "My organizational units")]
            public bool MyOrganizationalUnits { get; set; }

            [Display(Name = "Use hierarchy level")]
            public bool UseOrganizationalUnitHierarchyLevel { get; set; }

            [Display(Name = "Hierarchy level")]
            public int OrganizationalUnitHierarchyLevel { get; set; }

            [Display(Name = "Allowed organizational units")]
            public List<string> AllowedOrganizationalUnits { get; set; } = new List<string>();

        }
        public AccessParams Params { get; set; } = new AccessParams();

        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.IssueWithReporterOrganizationalUnitDataAccessLevel;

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
