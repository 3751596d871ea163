/*
 * Carries the reporter-company access settings and converts them to and from JSON.
 * AssignSubjectFromJson swaps in a freshly deserialized AccessParams and returns the same view
 * model so calls can chain, while SubjectToJson serializes whatever Params currently holds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Newtonsoft.Json;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class IssueWithReporterCompanyDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {

        public class AccessParams
        {
            [Display(Name = "My reporter companies")]
            public bool MyReporterCompanies { get; set; }

            [Display(Name = "Allowed reporter companies")]
            public List<string> AllowedReporterCompanies { get; set; } = new List<string>();

        }
        public AccessParams Params { get; set; } = new AccessParams();

        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.IssueWithReporterCompanyDataAccessLevel;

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
