/*
 * Stores the configuration item type settings for the ConfigurationItemWithTypeDataAccessLevel
 * type and converts them to and from JSON through SubjectToJson and AssignSubjectFromJson, the
 * latter replacing Params and returning this.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class ConfigurationItemWithTypeDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.ConfigurationItemWithTypeDataAccessLevel;
        public AccessParams Params { get; set; } = new AccessParams();

        public class AccessParams
        {
            [Display(Name = "Allowed configuration item types")]
            public List<Guid?>? AllowedConfigurationItemTypes { get; set; }

            [Display(Name = "All configuration item type")]
            public bool AnyConfigurationItemType { get; set; }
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
