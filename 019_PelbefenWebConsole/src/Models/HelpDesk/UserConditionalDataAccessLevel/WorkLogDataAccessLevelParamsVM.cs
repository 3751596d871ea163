/*
 * Holds three work log visibility flags in Params and converts them to and from JSON. Reading
 * replaces Params, and writing serializes it unchanged.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class WorkLogDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.WorkLogDataAccessLevel;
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
            /// Each flag defaults to false and is stored independently. For example, JSON with
            /// AnyWorkLog true and MyWorkLogs false round-trips exactly as given.
            /// </summary>
            [Display(Name = "All work logs")]
            public bool AnyWorkLog {  get; set; }
            [Display(Name = "My work logs")]
            public bool MyWorkLogs { get; set; }
            [Display(Name = "My subordinate work logs")]
            public bool MySubordinateWorkLogs { get; set; }
        }
    }
}
