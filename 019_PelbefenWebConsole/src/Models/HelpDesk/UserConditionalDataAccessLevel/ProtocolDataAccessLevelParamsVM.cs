/*
 * Keeps three protocol visibility flags in a nested Params object and converts them to and from
 * JSON. AssignSubjectFromJson overwrites Params and returns this, and SubjectToJson serializes
 * Params as it is.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class ProtocolDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.ProtocolDataAccessLevel;
        public AccessParams Params { get; set; } = new();

        public override BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value)
        {
            this.Params = JsonConvert.DeserializeObject<AccessParams>(value);

            return this;
        }

        public override string SubjectToJson()
        {
            return JsonConvert.SerializeObject(this.Params);
        }

        public class AccessParams
        {
            /// <summary>
            /// All three flags default to false on a new Params, so a JSON subject that leaves one
            /// of them out restores it as false.
            /// </summary>
            [Display(Name = "All protocols")]
            public bool AnyProtocol { get; set; }

            [Display(Name = "My protocols")]
            public bool MyProtocols { get; set; }

            [Display(Name = "My subordinate protocols")]
            public bool MySubordinateProtocols { get; set; }
        }
    }
}
