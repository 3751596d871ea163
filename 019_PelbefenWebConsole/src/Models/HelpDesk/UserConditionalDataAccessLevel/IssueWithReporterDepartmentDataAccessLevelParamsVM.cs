/*
 * Stores the reporter-department access settings, which are a "my departments" flag plus a list of
 * allowed department strings. They are persisted as JSON: SubjectToJson serializes Params, and
 * AssignSubjectFromJson rebuilds it from a stored string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Newtonsoft.Json;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class IssueWithReporterDepartmentDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {

        public class AccessParams
        {
            [Display(Name = "My reporter departments")]
            public bool MyReporterDepartments { get; set; }

            [Display(Name = "Allowed reporter departments")]
            public List<string> AllowedReporterDepartments { get; set; } = new List<string>();

        }
        public AccessParams Params { get; set; } = new AccessParams();

        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.IssueWithReporterDepartmentDataAccessLevel;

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
