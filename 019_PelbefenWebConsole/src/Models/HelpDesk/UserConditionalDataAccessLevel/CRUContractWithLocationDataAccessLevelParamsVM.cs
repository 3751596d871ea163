/*
 * Stores the location settings for the CRUContractWithLocationDataAccessLevel type and converts
 * them to and from JSON. SubjectToJson writes Params, and AssignSubjectFromJson parses a string of
 * that shape into a new Params and returns this instance for chaining.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class CRUContractWithLocationDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.CRUContractWithLocationDataAccessLevel;
        public AccessParams Params { get; set; } = new AccessParams();

        public class AccessParams
        {
            [Display(Name = "User locations")]
            public bool UserLocations { get; set; }

            [Display(Name = "Any locations")]
            public bool AnyLocations { get; set; }

            /// <summary>
            /// Starts as an empty list, so it is not null on a new instance or after parsing JSON
            /// that omits this field.
            /// </summary>
            [Display(Name = "Allowed locations")]
            public List<string> AllowedLocations { get; set; } = new List<string>();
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
