/*
 * Holds allowed configuration item relation type ids and an any-type flag for the
 * ConfigurationItemRelationWithTypeDataAccessLevel kind; the two overrides move them to and from
 * JSON.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class ConfigurationItemRelationWithTypeDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.ConfigurationItemRelationWithTypeDataAccessLevel;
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
            [Display(Name = "Allowed configuration item relation types")]
            public List<Guid> AllowedRelationTypes { get; set; }

            [Display(Name = "All configuration item relation types")]
            public bool AnyRelationType { get; set; }
        }
    }
}
