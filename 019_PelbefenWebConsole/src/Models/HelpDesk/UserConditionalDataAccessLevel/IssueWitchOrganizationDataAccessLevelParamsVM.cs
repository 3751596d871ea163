/*
 * Stores the reporter organization settings for the IssueWithOrganizationDataAccessLevel type and
 * converts them to and from JSON. SubjectToJson serializes Params, and AssignSubjectFromJson
 * parses into a new Params and returns this.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class IssueWitchOrganizationDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.IssueWithOrganizationDataAccessLevel;
        public AccessParams Params { get; set; } = new AccessParams();

        public class AccessParams
        {
            [Display(Name = "Allowed reporter organizations")]
            public List<Guid>? AllowedReporterOrganizations { get; set; }

            [Display(Name = "My organizations")]
            public bool MyOrganizations { get; set; }

            [Display(Name = "No reporter organizations")]
            public bool NoReporterOrganization { get; set; }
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
