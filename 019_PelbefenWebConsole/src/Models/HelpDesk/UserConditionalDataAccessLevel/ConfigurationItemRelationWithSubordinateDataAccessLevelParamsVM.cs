/*
 * Carries the single SubordinateInRelatedCI flag of the
 * ConfigurationItemRelationWithSubordinateDataAccessLevel kind and converts it to and from JSON.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class ConfigurationItemRelationWithSubordinateDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.ConfigurationItemRelationWithSubordinateDataAccessLevel;
        public AccessParams Params { get; set; } = new AccessParams();

        public override BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value)
        {
            // Returns this after replacing Params, so the call can be chained. For example, the
            // string {"SubordinateInRelatedCI":true} sets the flag, while {} leaves it false.
            Params = JsonConvert.DeserializeObject<AccessParams>(value);
            return this;
        }

        public override string SubjectToJson()
        {
            return JsonConvert.SerializeObject(Params);
        }

        public class AccessParams
        {
            [Display(Name = "Subordinate in related ci")]
            public bool SubordinateInRelatedCI { get; set; }
        }
    }
}
