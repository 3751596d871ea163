/*
 * Holds the ConfigurationItemTypeDataAccessLevel options, a list of granted configuration item
 * type ids and an all-types flag; the two overrides convert them to and from JSON.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class ConfigurationItemTypeDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.ConfigurationItemTypeDataAccessLevel;
        public AccessParams Params { get; set; } = new AccessParams();

        public override BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value)
        {
            Params = JsonConvert.DeserializeObject<AccessParams>(value);
            return this;
        }

        public override string SubjectToJson()
        {
            return JsonConvert.SerializeObject(Params);
        }

        public class AccessParams
        {
            [Display(Name = "Granted configuration item types")]
            public List<Guid?> AllowedConfigurationItemTypes { get; set; }

            [Display(Name = "All configuration item types")]
            public bool AnyConfigurationItemType { get; set; }
        }
    }
}
