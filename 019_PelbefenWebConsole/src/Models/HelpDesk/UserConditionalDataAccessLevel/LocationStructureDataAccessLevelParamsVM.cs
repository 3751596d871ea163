/*
 * Keeps the location-unit access settings: allowed unit ids, a "my units" flag and an "any unit"
 * flag. They are persisted as JSON through SubjectToJson and AssignSubjectFromJson, and the class
 * reports LocationUnitDataAccessLevel as its level type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Newtonsoft.Json;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class LocationStructureDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {

        public class AccessParams
        {

            [Display(Name = "Allowed location units")]
            public List<Guid> AllowedLocationlUnits { get; set; }

            [Display(Name = "My location units")]
            public bool MyLocationlUnits { get; set; }

            [Display(Name = "Any location unit")]
            public bool AnyLocationUnit { get; set; }

        }
        public AccessParams Params { get; set; } = new AccessParams();

        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.LocationUnitDataAccessLevel;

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
