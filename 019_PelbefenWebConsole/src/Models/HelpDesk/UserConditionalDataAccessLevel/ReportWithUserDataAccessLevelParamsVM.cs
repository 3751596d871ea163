/*
 * Wraps a single report flag in Params and converts it to and from JSON. Reading replaces Params
 * with the deserialized object, and writing serializes Params.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class ReportWithUserDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.ReportWithUserDataAccessLevel;
        public AccessParams Params { get; set; } = new(); //DEFAULT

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
            /// Defaults to false, so an empty JSON object restores the same state as a new
            /// instance.
            /// </summary>
            [Display(Name = "User as author")]
            public bool UserAsAuthor { get; set; }
        }
    }
}
