/*
 * Stores two organization flags for the ConfigurationItemWithOrganizationDataAccessLevel type and
 * round-trips them through JSON. SubjectToJson serializes Params, and AssignSubjectFromJson swaps
 * in a newly parsed Params and returns this.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class ConfigurationItemWithOrganizationDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.ConfigurationItemWithOrganizationDataAccessLevel;
        public AccessParams Params { get; set; } = new AccessParams();

        public class AccessParams //Keep the same as ContactDataAccessLevelParamsVM becouse it is a clone
        {
            [Display(Name = "Any organization")]
            public bool AnyOrganization { get; set; }

            [Display(Name = "My organization")]
            public bool MyOrganization { get; set; }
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
